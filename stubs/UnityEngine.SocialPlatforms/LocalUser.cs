// Stand-in for Unity's local-user implementation (Unity Social API): sign-in completes on a later frame with the host's Social.hostSignInSucceeds.
using System;

namespace UnityEngine.SocialPlatforms {
    public class LocalUser : ILocalUser {
        bool isAuthenticated;

        public bool authenticated { get { return isAuthenticated; } }

        public void Authenticate(Action<bool> callback) {
            SdkLater.Post(() => {
                bool ok = Social.hostSignInSucceeds;
                isAuthenticated = ok;
                if (callback != null) callback(ok);
            });
        }
    }
}
