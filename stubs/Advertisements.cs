// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), which can't run here: a video is
// always ready, and showing it prints and reports what the viewer did.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>What the viewer does with a shown video: Finished unless a test sets it.</summary>
        public static ShowResult viewerResult = ShowResult.Finished;

        public static bool IsReady() => true;

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("[Unity Ads] video shows in zone " + (zoneId ?? "default") + ": " + viewerResult);
            options.resultCallback?.Invoke(viewerResult);
        }
    }
}
