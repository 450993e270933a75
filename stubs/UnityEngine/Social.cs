// Stand-in for UnityEngine.Social (Unity Social API): forwards to the active platform (Unity's Local until Play Games is activated).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
    public static class Social {
        // Host switch: whether the next sign-in completes successfully.
        public static bool hostSignInSucceeds = true;

        static ISocialPlatform active;

        static Social() {
            Host.Resetting += () => {
                hostSignInSucceeds = true;
                active = null;
            };
        }

        public static ISocialPlatform Active {
            get { if (active == null) active = new Local(); return active; }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI() {
            Active.ShowAchievementsUI();
        }
    }
}
