// Stand-in for the AppLovin ads plugin: prints the ad it would show.
using UnityEngine;

public static class AppLovin
{
    public static void ShowInterstitial() => Debug.Write("ad", "interstitial");
}
