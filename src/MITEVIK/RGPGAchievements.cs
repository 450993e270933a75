/*
 * Reports achievements through the Social API, or through Google Play Games for incremental ones.
 * Apart from card achievements and the UI call, reports go out only when the shared isGPGSEnabled
 * flag is set. Card achievements are chosen by rarity. Score achievements compare a score against
 * four tier thresholds and award every level up to the one reached. Results arrive asynchronously
 * in callbacks that only log.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace MITEVIK
{
    public class RGPGAchievements : MonoBehaviour
    {
        [Header("Score Achievements")]
        public int beginnerTier;
        public int noviceTier;
        public int advancedTier;
        public int masterTier;

        static System.Action<bool> achievementCallback;

        public virtual void awardCardAchievement(Rarity tRarity)
        {
            // Rarity values outside the four cases, such as NULL, report nothing.
            switch (tRarity)
            {
                case Rarity.COMMON:
                    onAwardCardAchievement("YOUR_COMMON_CARD_ACHIEVEMENT_ID", tRarity);
                    break;
                case Rarity.UNCOMMON:
                    onAwardCardAchievement("YOUR_UNCOMMON_CARD_ACHIEVEMENT_ID", tRarity);
                    break;
                case Rarity.RARE:
                    onAwardCardAchievement("YOUR_RARE_CARD_ACHIEVEMENT_ID", tRarity);
                    break;
                case Rarity.LEGENDARY:
                    onAwardCardAchievement("YOUR_LEGENDARY_CARD_ACHIEVEMENT_ID", tRarity);
                    break;
            }
        }

        protected virtual void onAwardCardAchievement(string tAchievementId, Rarity _rarity)
        {
            // Progress 100 marks the achievement fully unlocked; this path does not check
            // isGPGSEnabled.
            Social.ReportProgress(tAchievementId, 100, (bool success) =>
            {
            if (success)
                {
                    Debug.Log("Card Achievement Succeeded to Award");
                }
                else
                {
                    Debug.Log("Card Achievement Failed to Award");
                }
            });
        }

        /// <summary>
        /// tIncrementAmt is a percentage passed straight to ReportProgress, so the default of 100
        /// unlocks the achievement outright.
        /// </summary>
        public virtual void awardAchievement(string tAchievementId, float tIncrementAmt = 100)
        {
            if (MITEVIK.instance.isGPGSEnabled)
            {
                Social.ReportProgress(tAchievementId, tIncrementAmt, (bool success) =>
                {
                    if (success)
                        Debug.Log("Awarded the " + tAchievementId + "  successfully!");
                    else
                        Debug.Log("Failed to award the " + tAchievementId + "  achievement!");
                });
            }
        }
        public virtual void awardIncrementalAchievement(string tAchievementId, int tIncrementAmt)
        {
            if (MITEVIK.instance.isGPGSEnabled)
            {
                // IncrementAchievement adds tIncrementAmt steps to the achievement's step count
                // instead of setting a percentage.
                GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(tAchievementId, tIncrementAmt, (bool success) =>
                {
                if (success)
                    {
                         Debug.Log("Incremented the " + tAchievementId + " achievement by " + tIncrementAmt);
                    }
                    else
                    {
                        Debug.Log("Failed to increment the " + tAchievementId + "  achievement!");
                    }
                });
            }
        }

        /// <summary>
        /// Tiers are tested from the highest down, so they must ascend for every band to be
        /// reachable. Example: with tiers 10, 50, 100 and 200, a score of 120 fails master, passes
        /// advanced and awards levels 1 to 3; a score below beginnerTier awards nothing.
        /// </summary>
        public virtual void evaluateScoreForAchievement(int tScore)
        {
            if (tScore >= masterTier)
            {
                string[] achievementArray = { "YOUR_LEVEL1_ACHIEVEMENT_ID", "YOUR_LEVEL2_ACHIEVEMENT_ID", "YOUR_LEVEL3_ACHIEVEMENT_ID", "YOUR_LEVEL4_ACHIEVEMENT_ID" };
                awardScoreAchievement(achievementArray);
            }
            else if (tScore >= advancedTier)
            {
                string[] achievementArray = { "YOUR_LEVEL1_ACHIEVEMENT_ID", "YOUR_LEVEL2_ACHIEVEMENT_ID", "YOUR_LEVEL3_ACHIEVEMENT_ID" };
                awardScoreAchievement(achievementArray);
            }
            else if (tScore >= noviceTier)
            {
                string[] achievementArray = { "YOUR_LEVEL1_ACHIEVEMENT_ID", "YOUR_LEVEL2_ACHIEVEMENT_ID" };
                awardScoreAchievement(achievementArray);
            }
            else if (tScore >= beginnerTier)
            {
                string[] achievementArray = { "YOUR_LEVEL1_ACHIEVEMENT_ID" };
                awardScoreAchievement(achievementArray);
            }
        }

        public virtual void awardScoreAchievement(string[] tAchievementId)
        {
            if (MITEVIK.instance.isGPGSEnabled)
            {
                // Walks the ids from the last (highest level) to the first; every id is reported
                // whatever the earlier results, since callbacks run later and their return ends
                // only that callback.
                for (int i = tAchievementId.Length - 1; i >= 0; i--)
                {
                    // tId is declared inside the loop, so each callback captures and logs its own
                    // id.
                    string tId = tAchievementId[i];
                    Social.ReportProgress(tId, 100, (bool success) =>
                    {
                    if (success)
                        {
                            Debug.Log("We successfully did this one " + tId);
                            return;
                        }
                        Debug.Log("did not succeed, trying next one achievement");
                    });
                }
            }
        }

        public virtual void showAchievementUI()
        {
            Social.ShowAchievementsUI();
        }

        /// <summary>
        /// Only ever sets the flag to true; an unauthenticated user leaves it as it was.
        /// </summary>
        public virtual void checkAuthenticication()
        {
            if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
            {
                MITEVIK.instance.isGPGSEnabled = true;
            }
        }
    }
}
