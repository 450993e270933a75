/*
 * Runs a seven-step daily reward cycle. getIsEligible checks whether today is the calendar day
 * after the last collection. getDailyReward opens the UI, waits for onSubmit, then grants that
 * step's reward. Steps 0 to 5 pay coins or gems through a DailyEvent delegate bound to the wallet;
 * step 6 leaves the delegate null and grants a random Rare or Legendary card. dailyCollectedIndex
 * and lastDailyCollectedDate in the shared player data carry progress between sessions, and
 * onSubmit advances both.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MITEVIK
{
    public class RDailyReward : MonoBehaviour
    {
        public delegate void DailyEvent(int tAmount);

        #region Inspector Members

        public GameObject dailyRewardsUI;
        public GameObject[] dailyRewardContainers;
        public GameObject[] dailyRewardDoors;
        public GameObject[] dailyRewardRewards;
        public GameObject[] dailyRewardProgressMarkers;
        public GameObject dailyRewardIndicator;
        public GameObject cardContainer;
        public DailyEvent dailyEvent;
        public int dailyEventAmount;
        public Button submitButton;

        #endregion

        #region Private Field Members

        /// <summary>
        /// Set by onSubmit; getDailyReward polls it every frame to learn that the player has
        /// submitted.
        /// </summary>
        public bool submitListener;
        int smokeSpawnIndex;
        public GameObject smokePrefab;
        /// <summary>
        /// Static, so every instance shares it; while it is true, getIsEligible returns false.
        /// </summary>
        public static bool isCollected = false;

        #endregion

        #region Public Functions

        public bool getIsEligible()
        {
            if (isCollected)
            {
                return false;
            }

            if (MITEVIK.instance.data.isDailyEligible && MITEVIK.instance.data.NOTisFirstDYKTutorial)
            {
                Debug.Log("Getting is eligible");
                // MinValue means nothing has been collected yet: the first eligible check records
                // now as the last date and grants the reward.
                if (MITEVIK.instance.data.lastDailyCollectedDate == System.DateTime.MinValue)
                {
                    Debug.Log("YOOOOOOOO");
                    MITEVIK.instance.data.lastDailyCollectedDate = System.DateTime.Now;
                    return true;
                }
                else
                {
                    System.DateTime now = System.DateTime.Now;
                    System.DateTime last = MITEVIK.instance.data.lastDailyCollectedDate;
                    int nyear = now.Year;
                    int nmonth = now.Month;
                    int nday = now.Day;
                    int lyear = last.Year;
                    int lmonth = last.Month;
                    int lday = last.Day;
                    int tyear = lyear;
                    int tmonth = lmonth;
                    // The target is the day after the last collection; only that exact calendar
                    // day is eligible, so both the same day and any later day return false.
                    int tday = lday + 1;

                    // Year and Month Corrections
                    int daysInLastMonth = System.DateTime.DaysInMonth(lyear, lmonth);
                    // On a month's last day the target rolls over to day 1 of the next month, or
                    // of month 1 of the next year after month 12. Example: a collection on day 30
                    // of a 30-day month makes the 1st of the following month eligible.
                    if (lday == daysInLastMonth)
                    {
                        if (lmonth == 12)
                        {
                            tyear = lyear = lyear + 1;
                            tmonth = lmonth = 1;
                        }
                        else
                        {
                            tmonth = lmonth = lmonth + 1;
                        }

                        tday = lday = 1;
                    }

                    if (nyear == tyear && nmonth == tmonth && nday == tday)
                    {
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }

        public void onSubmit()
        {
            // Disabling the button blocks a second submit for the same reward.
            submitButton.GetComponent<Button>().enabled = false;
            // Releases the wait in getDailyReward.
            submitListener = true;

            // smokeSpawnIndex is set by dailyRewards, so that method must run before this one.
            dailyRewardDoors[smokeSpawnIndex].SetActive(false);
            dailyRewardRewards[smokeSpawnIndex].SetActive(true);

            GameObject tGO = Instantiate(smokePrefab);
            // Assigning parent keeps the world position, so localPosition is set afterwards to
            // place the smoke relative to the reward.
            tGO.transform.parent = dailyRewardRewards[smokeSpawnIndex].transform;

            tGO.transform.localPosition = new Vector3(0f, 0f, -750);
            tGO.transform.localScale = Vector3.one;

            MITEVIK.instance.data.dailyCollectedIndex++;
            // Wraps after the seventh step, keeping the index in 0..6.
            if (MITEVIK.instance.data.dailyCollectedIndex == 7)
            {
                MITEVIK.instance.data.dailyCollectedIndex = 0;
            }

            MITEVIK.instance.data.lastDailyCollectedDate = System.DateTime.Now;
        }

        public IEnumerator getDailyReward()
        {
            dailyRewards();

            while (!submitListener)
            {
                yield return null;
            }

            // dailyRewards chose dailyEvent before onSubmit advanced the index, so the reward
            // matches the step the player opened.
            if (dailyEvent != null)
            {
                dailyEvent(dailyEventAmount);
            }
            else
            {
                // The card slot gives Legendary with about 10% chance and Rare otherwise.
                float roll = UnityEngine.Random.Range(0f, 1f);
                Rarity tempRarity = roll <= .1f ? Rarity.LEGENDARY : Rarity.RARE;
                // Called without tIsNew, so the card may already be owned.
                RCollectible temp = MITEVIK.instance.collectibleLibrary.getRandomCard(tempRarity);
                Debug.Log(temp.characterName);

                GameObject tempGO = GameObject.Instantiate(temp.gameObject);
                temp = tempGO.GetComponent<RCollectible>();
                // displayCard runs only for cards not yet in inventory, checked before addCard
                // records this one.
                if (!MITEVIK.instance.data.inventory.ContainsKey(temp.characterName))
                {
                    temp.displayCard();
                }
                MITEVIK.instance.data.addCard(temp.characterName);

                tempGO.transform.parent = cardContainer.transform;
                tempGO.transform.localPosition = new Vector3(0f, -2.72f, 0);
                tempGO.transform.localScale = Vector3.one * 2.7f;
            }

            yield return new WaitForSeconds(3f);
            dailyRewardsUI.SetActive(false);
        }

        /// <summary>
        /// Marks every step before tIndex as opened and shows the progress marker only at tIndex;
        /// the arrays need more than tIndex entries, so seven for indices 0..6.
        /// </summary>
        public void setDisplay(int tIndex)
        {
            for (int i = 0; i < tIndex; i++)
            {
                dailyRewardRewards[i].SetActive(true);
                dailyRewardDoors[i].SetActive(false);
                dailyRewardProgressMarkers[i].SetActive(false);
            }

            dailyRewardProgressMarkers[tIndex].SetActive(true);
        }

        #endregion

        #region Utility Functions

        public void dailyRewards()
        {
            // Resetting here makes the += below bind exactly one wallet method to the now-null
            // delegate.
            submitListener = false;
            dailyEvent = null;
            dailyEventAmount = 0;
            dailyRewardsUI.SetActive(true);
            smokeSpawnIndex = MITEVIK.instance.data.dailyCollectedIndex;

            setDisplay(smokeSpawnIndex);
            switch (MITEVIK.instance.data.dailyCollectedIndex)
            {
                case 0:
                    dailyEvent += MITEVIK.instance.wallet.incrementCoins;
                    dailyEventAmount = 25;
                    break;

                case 1:
                    dailyEvent += MITEVIK.instance.wallet.incrementCoins;
                    dailyEventAmount = 50;
                    break;

                case 2:
                    dailyEvent += MITEVIK.instance.wallet.incrementCoins;
                    dailyEventAmount = 100;
                    break;

                case 3:
                    dailyEvent += MITEVIK.instance.wallet.incrementCoins;
                    dailyEventAmount = 200;
                    break;

                case 4:
                    dailyEvent += MITEVIK.instance.wallet.incrementGems;
                    dailyEventAmount = 10;
                    break;

                case 5:
                    dailyEvent += MITEVIK.instance.wallet.incrementGems;
                    dailyEventAmount = 20;
                    break;

                // Index 6 lands here and leaves dailyEvent null, which makes getDailyReward grant
                // a card instead.
                default:
                    break;
            }
        }

        #endregion
    }
}
