// Stand-in for the ad network's SDK: no ad can be fetched here. An interstitial is shown and closed at
// once; a rewarded video is ready, unless the environment variable NO_REWARDED_VIDEO is set (or a test
// clears rewardedVideoReady), and is then watched to the end. Each ad prints a line.
using System;

public static class AdNetwork
{
    public static bool rewardedVideoReady = Environment.GetEnvironmentVariable("NO_REWARDED_VIDEO") == null;

    public static void ShowInterstitial()
    {
        Console.WriteLine("[ad] interstitial shown and closed");
    }

    public static void ShowRewardedVideo(Action onWatched)
    {
        Console.WriteLine("[ad] rewarded video watched to the end");
        onWatched();
    }
}
