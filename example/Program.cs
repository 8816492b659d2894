// Starts the game and reads taps from standard input, one a line, printing what the screen shows
// after each. See README.md for the taps.
using System;

Scene.Start();
Console.Write(Scene.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) continue;
    Console.WriteLine("> " + line);
    try
    {
        Scene.Tap(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
    }
    Console.Write(Scene.Screen());
}
