// Stand-in for the Parse/Upsight/PlayHaven saver: prints what it would send and sends nothing.
using System.Collections;
using UnityEngine;

public static class ParseSaver
{
    public static void UpsightAnnounceAds(string placement, bool force) =>
        Debug.Write("service", "upsight ads " + placement + (force ? " (forced)" : ""));

    public static void ParseSaveInfo(string key, int value, bool save) =>
        Debug.Write("service", "parse save " + key + "=" + value + (save ? " (save)" : ""));

    public static void PlayHavenCreateRequest(string placement) =>
        Debug.Write("service", "playhaven request " + placement);

    public static IEnumerator UpdateLevelStats()
    {
        Debug.Write("service", "parse update level stats");
        yield break;
    }
}
