// Stand-in for UnityEngine.Advertisements.ShowResult (Unity Ads): how an ad show ended.
namespace UnityEngine.Advertisements {
    public enum ShowResult {
        Failed,
        Skipped,
        Finished
    }
}
