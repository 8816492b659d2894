// Stand-in for the native share plug-in (the phone's share sheet). There is no renderer here to take
// a screenshot, so it shares the text alone and prints it.
using System;

public class NativeShare
{
    public static readonly NativeShare Instance = new NativeShare();

    public void ShareScreenshotWithText(string text)
    {
        Console.WriteLine("[share] " + text);
    }
}
