// Stand-in for UnityEngine.Advertisements.Advertisement (Unity Ads): no ad is shown; the result comes on a later frame as the host chose.
namespace UnityEngine.Advertisements {
    public static class Advertisement {
        // Host switches.
        public static bool hostReady = true;
        public static ShowResult hostNextResult = ShowResult.Finished;

        // Host record: how many times Show was called.
        public static int showCount { get; private set; }

        static Advertisement() {
            Host.Resetting += () => {
                hostReady = true;
                hostNextResult = ShowResult.Finished;
                showCount = 0;
            };
        }

        public static bool IsReady(string placementId = null) {
            return hostReady;
        }

        // An ad that is not ready fails; otherwise the host's next result is delivered.
        public static void Show(string placementId, ShowOptions options) {
            showCount++;
            ShowResult result = hostReady ? hostNextResult : ShowResult.Failed;
            System.Action<ShowResult> callback = options != null ? options.resultCallback : null;
            if (callback != null) SdkLater.Post(() => callback(result));
        }
    }
}
