// Stand-in for UnityEngine.SocialPlatforms.Local (Unity's built-in social platform, also the base of the Play Games stand-in): records achievements.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms {
    public class Local : ISocialPlatform {
        readonly LocalUser user = new LocalUser();

        // Host records: last progress reported per achievement id, and how often the achievements UI was shown.
        public readonly Dictionary<string, double> reportedProgress = new Dictionary<string, double>();
        public int achievementsUIShown;

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            reportedProgress[achievementID] = progress;
            if (callback != null) SdkLater.Post(() => callback(true));
        }

        public void ShowAchievementsUI() {
            achievementsUIShown++;
        }
    }
}
