// Stand-in for Unity Ads (UnityEngine.Advertisements): one cached video, ready if the network fills, used up by Show.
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
        public static bool fills = true;
        public static ShowResult outcome = ShowResult.Finished;
        private static bool ready;

        /// <summary>
        /// Ready at once here, unlike Unity Ads, whose Initialize is asynchronous, so IsReady turns
        /// true later.
        /// </summary>
        public static void Initialize(string gameId) => ready = fills;

        public static bool IsReady() => ready;

        public static void Show(string placementId, ShowOptions options)
        {
            bool shown = ready;
            ready = false;
            if (shown)
            {
                Debug.Log("Unity Ads: " + (placementId ?? "video") + " shown, " + outcome);
            }
            options?.resultCallback?.Invoke(shown ? outcome : ShowResult.Failed);
            ready = shown && fills;
        }
    }
}
