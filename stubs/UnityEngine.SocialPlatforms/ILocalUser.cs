// Stand-in for UnityEngine.SocialPlatforms.ILocalUser (Unity Social API): the signed-in player.
using System;

namespace UnityEngine.SocialPlatforms {
    public interface ILocalUser {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}
