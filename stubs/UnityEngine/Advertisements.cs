// Stand-in for Unity Ads (UnityEngine.Advertisements), written from the game's calls. No video is
// played: one is always ready and is reported watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId = null)
        {
            return true;
        }

        public static void Show()
        {
            Debug.Log("Unity Ads: video shown");
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: video " + placementId + " watched to the end");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
