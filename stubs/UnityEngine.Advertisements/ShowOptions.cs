// Stand-in for UnityEngine.Advertisements.ShowOptions (Unity Ads): carries the result callback of a show.
using System;

namespace UnityEngine.Advertisements {
    public class ShowOptions {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
