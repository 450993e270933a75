// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin): a Social platform with incremental achievements; nothing is sent anywhere.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
    public class PlayGamesPlatform : Local {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        // Host record: total steps incremented per achievement id.
        public readonly Dictionary<string, int> incrementedSteps = new Dictionary<string, int>();

        static PlayGamesPlatform() {
            Host.Resetting += () => {
                instance = null;
                DebugLogEnabled = false;
            };
        }

        public static PlayGamesPlatform Instance {
            get { if (instance == null) instance = new PlayGamesPlatform(); return instance; }
        }

        // Makes Play Games the platform behind UnityEngine.Social.
        public static PlayGamesPlatform Activate() {
            Social.Active = Instance;
            return Instance;
        }

        public bool IsAuthenticated() {
            return localUser.authenticated;
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) {
            int total;
            incrementedSteps.TryGetValue(achievementID, out total);
            incrementedSteps[achievementID] = total + steps;
            if (callback != null) SdkLater.Post(() => callback(true));
        }
    }
}
