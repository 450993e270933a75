// Stand-in for UnityEngine.Advertisements.Advertisement (Unity Ads): no ad is shown; the result comes on a later frame as the host chose.
using System.Collections.Generic;

namespace UnityEngine.Advertisements {
    public static class Advertisement {
        // Host switches.
        public static bool hostReady = true;
        public static ShowResult hostNextResult = ShowResult.Finished;

        // Host records: every Show call's placement id, in order.
        public static readonly List<string> shownPlacements = new List<string>();
        public static int showCount { get { return shownPlacements.Count; } }
        public static string lastPlacement { get { return shownPlacements.Count > 0 ? shownPlacements[shownPlacements.Count - 1] : null; } }

        static Advertisement() {
            Host.Resetting += () => {
                hostReady = true;
                hostNextResult = ShowResult.Finished;
                shownPlacements.Clear();
            };
        }

        public static bool IsReady(string placementId = null) {
            return hostReady;
        }

        // An ad that is not ready fails; otherwise the host's next result is delivered.
        public static void Show(string placementId, ShowOptions options) {
            shownPlacements.Add(placementId);
            ShowResult result = hostReady ? hostNextResult : ShowResult.Failed;
            System.Action<ShowResult> callback = options != null ? options.resultCallback : null;
            if (callback != null) SdkLater.Post(() => callback(result));
        }
    }
}
