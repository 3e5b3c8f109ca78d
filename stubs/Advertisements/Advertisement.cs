// Stand-in for the ads service (UnityEngine.Advertisements), not rebuilt: an ad is always ready and
// is watched to the end, unless a test's own call sets another answer.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        static Advertisement() { Host.Resetting += () => { ready = true; result = ShowResult.Finished; }; }

        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId, ShowOptions options)
        {
            options?.resultCallback?.Invoke(result);
        }
    }
}
