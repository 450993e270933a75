/*
 * Runs one play session of chained minigames. main loops: it spawns a random minigame prefab,
 * waits through its setup and its run, then turns the outcome into a queue of result coroutines
 * and plays them one after another. Those events share the run state held here: lives, score,
 * scoreMultiplier, difficulty, the pending coinsAwarded, and modDict. modDict holds the stat
 * modifiers taken from the MITEVIK singleton, which adjust lives, speed-ups, difficulty steps,
 * skips and heart effects. At zero lives the game-over event converts score to coins; a finished
 * ad then grants a score-tiered bonus roll, and restart or leaving for the main scene credits the
 * pending coins to the wallet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Linq;

namespace MITEVIK {
    public class RGame : MonoBehaviour {
        /// <summary>
        /// Signature of a result step; main starts each one as a coroutine and waits for it to
        /// finish before starting the next.
        /// </summary>
        public delegate IEnumerator ResultEvents();

        public RScoreboard scoreboard;
        public GameObject bonusObject;
        public Text multiplierValue;
        public Text multiplierValueBg;
        public Difficulty difficulty;
        public string zoneId;
        public GameObject backButton;
        public GameObject tryAgainButton;
        public GameObject watchAdButton;
        /// <summary>
        /// Points per coin: applyCoinReward divides score by this, so 1260 points give 50 coins.
        /// Being static, it is shared by every instance.
        /// </summary>
        public static int conversionRate = 25;
        /// <summary>
        /// Coins earned this run that are not yet in the wallet; shown in coinText and credited by
        /// restart or launchMain.
        /// </summary>
        private int coinsAwarded = 0;

        /// <summary>
        /// Stays true until an ad finishes; it decides whether the game-over screen plays the
        /// revive variant and whether resultModdedCoins does anything.
        /// </summary>
        private bool isRevivable = true;
        /// <summary>
        /// Set by skipGame during setup and read once by main when setup ends.
        /// </summary>
        private bool isGameSkip = false;

        public Text scoreText;
        public Text coinText;

        public GameObject gameSkipButton;

        public GameObject resultsBG;

        public Camera cam;
        public Text heartText;
        public RTimer timer;
        public List<ResultEvents> resultEvents;
        public AudioClip[] clips;
        public AudioSource bgmSource;
        public AudioSource sfxSource;
        /// <summary>
        /// Names of prefabs already picked in the current cycle; emptied once it holds as many
        /// entries as minigames has.
        /// </summary>
        private List<string> minigameDeck = new List<string>();

        public GameObject testGame;
        public GameObject[] minigames;
        public RModifier[] mods;
        public int numGamesPlayed = 0;
        public int numGamesWon = 0;
        public int numLives = 3;
        public int score = 0;

        /// <summary>
        /// Type of the previous minigame, handed to instantiateRandomMinigame so the same kind is
        /// less likely to come twice in a row.
        /// </summary>
        private System.Type lastMinigameType;
        /// <summary>
        /// Guards toTown so the high-score check and prompt happen once per run; restart clears it.
        /// </summary>
        public bool isHighScoreProcessed;

        public Animator anim;
        /// <summary>
        /// Chooses, in applyCoinReward, between converting the whole score and converting only the
        /// part earned since scoreBookmark.
        /// </summary>
        private bool isAdditive;
        /// <summary>
        /// Stat modifiers for this run, keyed by Stats. Start replaces it with the singleton's
        /// dictionary object itself, so changes made here (SLEEP spent, IMMUNITY removed) show
        /// there too, until restart swaps in an empty one.
        /// </summary>
        private Dictionary<Stats, int> modDict = new Dictionary<Stats, int>();

        /// <summary>
        /// Score at the last full conversion; the additive mode of applyCoinReward converts only
        /// score earned since then.
        /// </summary>
        private int scoreBookmark;
        private int scoreDifference;
        /// <summary>
        /// Multiplies each minigame score; resultEventFaster raises it by 12% per speed-up, so two
        /// speed-ups give 1.2544.
        /// </summary>
        private float scoreMultiplier = 1;
        /// <summary>
        /// Offers the rewarded ad only while the run is still revivable and an ad is ready; the
        /// outcome arrives later through HandleShowResult.
        /// </summary>
        public void adRevive() {

            // Load ads 
            if(string.IsNullOrEmpty(zoneId)) {
                // An empty zone id is turned into null, so the ad calls receive no placement id
                // rather than an empty one.
                zoneId = null;
            }

            // One revive ad per run; a finished one uses it up until restart.
            if(isRevivable && Advertisement.IsReady(zoneId)) {
                // The ad-view event is sent before the ad is shown, so it is recorded whatever the
                // outcome.
                sendKochavaAdViewEvent();
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                Advertisement.Show(zoneId, options);
            }
        }

        /// <summary>
        /// Only a finished ad rewards: it uses up the revive and grants a bonus roll. A failed or
        /// skipped ad only logs, leaving isRevivable true so the ad can be tried again.
        /// </summary>
        void HandleShowResult(ShowResult tResult) {
            switch(tResult) {
                case ShowResult.Failed:
                    Debug.Log("Failed");
                    break;
                case ShowResult.Finished:
                    // Revive game

                    isRevivable = false;
                    gameBonusRoll();
                    break;
                case ShowResult.Skipped:
                    Debug.Log("Skipped");
                    break;
            }
        }

        /// <summary>
        /// Creates the MITEVIK singleton when this scene is entered without one, then hides the
        /// loading and splash overlays left from the scene change.
        /// </summary>
        void Awake() {
            if(MITEVIK.instance == null) {
                MITEVIK.createInstance();
            }

            MITEVIK.instance.loadingScreen.SetActive(false);
            MITEVIK.instance.splashScreen.SetActive(false);
            MITEVIK.instance.transitions.disableLoadingIcon();
            
            if(Application.isEditor) {
            }
        }

        /// <summary>
        /// Takes the modifiers from the singleton, applies ENERGY to lives when that key is
        /// present, then starts the main loop.
        /// </summary>
        void Start() {
            if(MITEVIK.instance.modDict != null) {
                // Reference assignment: this dictionary object is shared with the singleton.
                modDict = MITEVIK.instance.modDict;
            } else if(Application.isEditor) {

            }

            foreach(Stats key in modDict.Keys) {

                Debug.Log(key.ToString() + modDict[key]);
            } 

            
            // initializeGame reads the ENERGY entry directly, so it is only called when that key
            // exists.
            if(modDict != null && modDict.ContainsKey(Stats.ENERGY)) {
                Debug.Log("OK WE GETIN SOM HARRTS");
                initializeGame();
            }

            Debug.Log("IF THERE IS STUFF HERE THE MODDICT WENT THROUGH! " + modDict.Keys.Count);
            
            StartCoroutine(main());
        }

        /// <summary>
        /// Adds the ENERGY modifier to the starting lives and clamps the total to at least one:
        /// with 3 lives, ENERGY 2 gives 5, and ENERGY -5 gives -2, which is raised to 1.
        /// </summary>
        public void initializeGame() {
            Debug.Log("Initializing");
            Debug.Log(modDict.ContainsKey(Stats.ENERGY));
            Debug.Log(modDict[Stats.ENERGY]);
            if(modDict.ContainsKey(Stats.ENERGY)) {
                numLives += modDict[Stats.ENERGY];
                Debug.Log(numLives);
                if(numLives <= 0) {
                    numLives = 1;
                }
                heartText.text = "x" + numLives;
                Debug.Log(numLives);

            }
        }

        /// <summary>
        /// Spends one SLEEP charge and flags the current minigame to be counted as a skipped win
        /// once setup ends; main shows gameSkipButton only while SLEEP is above zero.
        /// </summary>
        public void skipGame() {
            isGameSkip = true;
            modDict[Stats.SLEEP]--;
        }
        
        /// <summary>
        /// Runs minigames back to back until lives reach zero. Each pass picks and spawns a
        /// minigame, hands it this game and the time limit, waits out setupLength, and starts the
        /// timer. It then waits until the minigame clears isRunning, tears it down, and plays the
        /// queued result events in order.
        /// </summary>
        public IEnumerator main() {
            anim.Play("Default");
            GameObject tempObject;
            while(true) {
                resultsBG.SetActive(false);
                // Passing the previous type makes instantiateRandomMinigame reroll repeats, within
                // its deck rules.
                tempObject = instantiateRandomMinigame(lastMinigameType);
                lastMinigameType = tempObject.GetComponent<RMinigame>().GetType();

                // A minigame that brings its own camera would otherwise render alongside the
                // shared one; cam is enabled again after the minigame is destroyed.
                if(tempObject.GetComponentInChildren<Camera>()) {
                    cam.enabled = false;
                }
                tempObject.SetActive(true);
                RMinigame currentMinigame = tempObject.GetComponent<RMinigame>();
                // Back-reference through which the minigame reaches this game.
                currentMinigame.game = this;
                currentMinigame.anim.Play("Setup");
                timer.timeLimit = currentMinigame.timeLimit;
                

                // Skips are offered only while SLEEP charges remain, and only during the setup
                // pause.
                if(modDict.ContainsKey(Stats.SLEEP) && modDict[Stats.SLEEP] > 0) {
                    gameSkipButton.SetActive(true);
                }
                // WaitForSeconds uses scaled time, so after speed-ups the setup pause is shorter
                // in real time.
                yield return new WaitForSeconds(currentMinigame.setupLength);
                gameSkipButton.SetActive(false);
                timer.timeLimit = currentMinigame.timeLimit;
                timer.gameObject.SetActive(true);
                currentMinigame.isRunning = true;

                // A skip requested during setup counts as a win worth a flat 500 points before the
                // scoreMultiplier is applied, and the minigame never runs: it leaves play before its
                // Setup clip can call begin.
                if(isGameSkip) {
                    tempObject.SetActive(false);
                    currentMinigame.isRunning = false;
                    currentMinigame.isWin = true;
                    currentMinigame.score = 500;
                    isGameSkip = false;
                }

                // Polls once per frame until the minigame clears isRunning; processResults then
                // reads its isWin and score.
                while(currentMinigame.isRunning) {

                    yield return null;
                }

                timer.gameObject.SetActive(false);
                Destroy(tempObject);
                cam.enabled = true;
                
                // Results are computed before the events play, so lives and score are already
                // updated when the animations run.
                List<ResultEvents> tempResults = processResults(currentMinigame);
                resultsBG.SetActive(true);
                // Each event is awaited in turn, so the order set in processResults is the order
                // the player sees.
                foreach(ResultEvents re in tempResults) {
                    yield return StartCoroutine(re());
                }

                // Lives start at one or more and drop by exactly one per loss, so testing for zero
                // ends the run; the game-over event has already played by this point.
                if(numLives == 0) {
                    break;
                }
                
                Destroy(tempObject);
            }

            if(tempObject != null) {
                Destroy(tempObject);
            }
        }

        /// <summary>
        /// Picks a random prefab from minigames and returns a fresh instance. In the editor, a set
        /// testGame is returned every time and the deck is left untouched.
        /// </summary>
        public GameObject instantiateRandomMinigame(System.Type not = null) {
            // Random.Range with int arguments excludes the upper bound, so every index of
            // minigames can be drawn.
            GameObject tempObject = minigames[Random.Range(0, minigames.Length)];
            
            if(testGame != null && Application.isEditor) {
                return Instantiate(testGame);
            }
            Debug.Log (tempObject.name);
            foreach(string s in minigameDeck) {
                Debug.Log(s + " in minigameDeck");
            }
            // Rerolls only while all of these hold: a previous type was given, the pick has that
            // same type, there is more than one prefab, and the pick's name is already in the
            // current deck. A pick of the previous type that is not yet in the deck is kept.
            while(not != null && tempObject.GetComponent<RMinigame>().GetType() == not && (minigames.Length > 1 && minigameDeck.Contains(tempObject.name))) {
                tempObject = minigames[Random.Range(0, minigames.Length)];
            }

            if(minigameDeck == null) {
                Debug.Log("WHY DID IT DISAPPEAR!?!??!");
                minigameDeck = new List<string>();
            }
            // The pick is recorded after any reroll; with 3 prefabs the deck empties after its
            // third entry and a new cycle begins.
            minigameDeck.Add(tempObject.name);

            if(minigameDeck.Count == minigames.Length) {
                Debug.Log("WHY DID IT DISAPPEAR!?!??!");
                minigameDeck = new List<string>();
            }

            return Instantiate(tempObject);
        }
        
        /// <summary>
        /// Steps the roulette display from COMMON up to the given tier, pausing 1, 0.66 or 0.5
        /// seconds between steps depending on the tier. It then reports an achievement through the
        /// singleton's achievements object when one is present.
        /// </summary>
        public System.Collections.IEnumerator rouletteDisplay(Rarity tRarity) {
            RGameBonusRoll tempRGBR = bonusObject.GetComponent<RGameBonusRoll>();
            // Every roll starts on COMMON; higher tiers reveal each tier in turn on the way up.
            tempRGBR.displayAt(Rarity.COMMON);
            switch(tRarity) {
                case Rarity.COMMON:
                    yield return null;
                    break;
                case Rarity.UNCOMMON:
                    yield return new WaitForSeconds(1f);
                    tempRGBR.displayAt(Rarity.UNCOMMON);
                    break;
                case Rarity.RARE:
                    yield return new WaitForSeconds(0.66f);
                    tempRGBR.displayAt(Rarity.UNCOMMON);
                    yield return new WaitForSeconds(0.66f);
                    tempRGBR.displayAt(Rarity.RARE);
                    break;
                case Rarity.LEGENDARY:
                    yield return new WaitForSeconds(1f/2);
                    tempRGBR.displayAt(Rarity.UNCOMMON);
                    yield return new WaitForSeconds(1f/2);
                    tempRGBR.displayAt(Rarity.RARE);
                    yield return new WaitForSeconds(1f/2);
                    tempRGBR.displayAt(Rarity.LEGENDARY);
                    break;
            }
            // Runs after every roll, whatever the tier.
            if(MITEVIK.instance.gpgAchievements != null) {
                        MITEVIK.instance.gpgAchievements.awardAchievement("CgkIwbiwkckYEAIQBA", 100);
            }
            yield return null;
        }

        /// <summary>
        /// Resolves the bonus for a score tier: shows the roulette for tRarity, rolls a currency
        /// and a separate quality tier, looks the amount up from that pair, shows it, and credits
        /// it after a delay.
        /// </summary>
        public void processBonus(Rarity tRarity) {
            bonusObject.SetActive(true);
            StartCoroutine(rouletteDisplay(tRarity));
            Debug.Log("Here is your " + tRarity.ToString() + " reward!");
            Rarity tempRarity;

            // ==== THIS BLOCK OF CODE DETERMINES QUALITY OF BONUS =====
            bool tempIsGems = UnityEngine.Random.Range(0f, 1f) > 0.7f;
            int tempAmount = 0;
            // Quality draw: up to 0.6 gives COMMON (60%), up to 0.85 UNCOMMON (25%), up to 0.95
            // RARE (10%), otherwise LEGENDARY (5%). It is independent of tRarity, which is what
            // the roulette shows.
            float tempRNG = UnityEngine.Random.Range(0f, 1f);
            if(tempRNG <= 0.6f) {
                tempRarity = Rarity.COMMON;
            } else if(tempRNG <= 0.85f) {
                tempRarity = Rarity.UNCOMMON;
            } else if(tempRNG <= 0.95f) {
                tempRarity = Rarity.RARE;
            } else {
                tempRarity = Rarity.LEGENDARY;

            }
            // ==== THIS CODE BLOCK DETERMINES QUANTITY OF BONUS =====
            switch(tRarity) {
                case Rarity.COMMON:
                    if(tempIsGems) {
                        switch(tempRarity) {
                            case Rarity.COMMON:
                                tempAmount = 1;
                                break;
                            case Rarity.UNCOMMON:
                                tempAmount = 2;
                                break;
                            case Rarity.RARE:
                                tempAmount = 5;
                                break;
                            case Rarity.LEGENDARY:
                                tempAmount = 10;
                                break;
                        }
                    } else {
                        switch(tempRarity) {
                            case Rarity.COMMON:
                                tempAmount = 5;
                                break;
                            case Rarity.UNCOMMON:
                                tempAmount = 10;
                                break;
                            case Rarity.RARE:
                                tempAmount = 25;
                                break;
                            case Rarity.LEGENDARY:
                                tempAmount = 50;
                                break;
                        }
                    }
                    break;
                case Rarity.UNCOMMON:
                    if(tempIsGems) {
                        switch(tempRarity) {
                            case Rarity.COMMON:
                                tempAmount = 5;
                                break;
                            case Rarity.UNCOMMON:
                                tempAmount = 10;
                                break;
                            case Rarity.RARE:
                                tempAmount = 15;
                                break;
                            case Rarity.LEGENDARY:
                                tempAmount = 20;
                                break;
                        }
                    } else {
                        switch(tempRarity) {
                            case Rarity.COMMON:
                                tempAmount = 25;
                                break;
                            case Rarity.UNCOMMON:
                                tempAmount = 50;
                                break;
                            case Rarity.RARE:
                                tempAmount = 75;
                                break;
                            case Rarity.LEGENDARY:
                                tempAmount = 100;
                                break;
                        }
                    }
                    break;
                case Rarity.RARE:
                    if(tempIsGems) {
                        switch(tempRarity) {
                            case Rarity.COMMON:
                                tempAmount = 10;
                                break;
                            case Rarity.UNCOMMON:
                                tempAmount = 20;
                                break;
                            case Rarity.RARE:
                                tempAmount = 30;
                                break;
                            case Rarity.LEGENDARY:
                                tempAmount = 40;
                                break;
                        }
                    } else {
                        switch(tempRarity) {
                            case Rarity.COMMON:
                                tempAmount = 50;
                                break;
                            case Rarity.UNCOMMON:
                                tempAmount = 100;
                                break;
                            case Rarity.RARE:
                                tempAmount = 175;
                                break;
                            case Rarity.LEGENDARY:
                                tempAmount = 250;
                                break;
                        }
                    }
                    break;
                case Rarity.LEGENDARY:
                    if(tempIsGems) {
                        switch(tempRarity) {
                            case Rarity.COMMON:
                                tempAmount = 20;
                                break;
                            case Rarity.UNCOMMON:
                                tempAmount = 40;
                                break;
                            case Rarity.RARE:
                                tempAmount = 60;
                                break;
                            case Rarity.LEGENDARY:
                                tempAmount = 80;
                                break;
                        }
                    } else {
                        switch(tempRarity) {
                            case Rarity.COMMON:
                                tempAmount = 200;
                                break;
                            case Rarity.UNCOMMON:
                                tempAmount = 300;
                                break;
                            case Rarity.RARE:
                                tempAmount = 400;
                                break;
                            case Rarity.LEGENDARY:
                                tempAmount = 500;
                                break;
                        }
                    }
                    break;
            }
            Debug.Log("Score qualifier: " + tRarity.ToString());
            Debug.Log("Bonus quality: " + tempRarity.ToString());
            Debug.Log("Reward type: " + (tempIsGems ? "Gem" : "Coin"));
            Debug.Log("Reward amount: " + tempAmount);

            // The award label and the matching currency icon appear at once, while the wallet is
            // credited 2.5 seconds later by the coroutine overload.
            RGameBonusRoll tempRGBR = bonusObject.GetComponent<RGameBonusRoll>();
            tempRGBR.setAwardText("+" + tempAmount.ToString());
            tempRGBR.awardText.gameObject.SetActive(true);
            if(tempIsGems) {
                tempRGBR.gemAward.SetActive(true);
            } else {
                tempRGBR.coinAward.SetActive(true);
            }
            StartCoroutine(processBonus(tempIsGems, tempAmount));
        }

        /// <summary>
        /// Keeps backButton hidden until the wallet has been credited, 2.5 seconds after the roll.
        /// </summary>
        public IEnumerator processBonus(bool tIsGems, int tAmount) {
            backButton.SetActive(false);
            yield return new WaitForSeconds(2.5f);
            if(tIsGems) {
                MITEVIK.instance.wallet.incrementGems(tAmount);
            } else {
                MITEVIK.instance.wallet.incrementCoins(tAmount);
            }
            backButton.SetActive(true);
        }

        /// <summary>
        /// Reward for a finished ad. The score picks the bonus tier: under 1500 COMMON, under 3500
        /// UNCOMMON, under 6000 RARE, otherwise LEGENDARY, so a score of 4000 gives RARE. The score
        /// text then recounts from zero.
        /// </summary>
        public void gameBonusRoll() {
            anim.Play("GameBonusRoll");

            if(score < 1500) {
                processBonus(Rarity.COMMON);
            } else if(score < 3500) {
                processBonus(Rarity.UNCOMMON);
            } else if(score < 6000) {
                processBonus(Rarity.RARE);
            } else {
                processBonus(Rarity.LEGENDARY);
            }

            // The coroutine stops at its first yield before reading scoreText, so it parses the
            // "0" set on the next line; the display then counts from 0 up to score over 2 seconds.
            StartCoroutine(incrementScoreBonusRoll(scoreText, score, 2));
            scoreText.text = "0";

        }

        /// <summary>
        /// Shows the bonus panel and plays the bonus-roll animation; it changes no lives, score or
        /// other state.
        /// </summary>
        public void revive() {
            Debug.Log("This is what it does.");
            bonusObject.SetActive(true);
            anim.Play("GameBonusRoll");

            
        }

        /// <summary>
        /// Resets every per-run value for a new try in the same scene and starts main again.
        /// Modifiers are not reapplied: modDict becomes empty and lives return to a flat 3.
        /// </summary>
        public void restart() {
            isRevivable = true;
            isHighScoreProcessed = false;
            bgmSource.pitch = 1f;
            backButton.SetActive(false);
            tryAgainButton.SetActive(false);
            watchAdButton.SetActive(false);
            scoreBookmark = 0;
            scoreDifference = 0;
            // The finished run's coins are credited before the new run starts counting from zero.
            MITEVIK.instance.wallet.incrementCoins(coinsAwarded);
            coinsAwarded = 0;
            isGameSkip = false;
            scoreMultiplier = 1;
            multiplierValue.text = "x 1";
            multiplierValueBg.text = "x 1";
            scoreText.text = "0";
            coinText.text = "0";
            gameSkipButton.SetActive(false);
            resultsBG.SetActive(false);
            heartText.text = "x3";
            numLives = 3;
            numGamesPlayed = 0;
            numGamesWon = 0;
            difficulty = Difficulty.EASY;
            score = 0;
            // A new dictionary, so the singleton's modifiers no longer affect this scene's later
            // runs.
            modDict = new Dictionary<Stats, int>();
            StartCoroutine(main());
        }

        public void modTesting() {
        }

        /// <summary>
        /// Decides after a win whether to queue a speed-up; it returns true when the count is a
        /// multiple of the factor. Without MOOD, or with MOOD 0, that is every 3rd win. MOOD of -5
        /// or lower speeds up after every win. Other values count games played against
        /// ceil(MOOD/2)+3, so MOOD 2 gives 4, MOOD -3 gives 2 and MOOD -4 gives 1. The factor is
        /// never below 1.
        /// </summary>
        public bool isSpeedUp() {
            int tempInt;
            int tempFactor = 0;
            if(modDict.ContainsKey(Stats.MOOD)) {
                int tempMoodModifier = modDict[Stats.MOOD];
                if(tempMoodModifier == 0) {
                    tempInt = numGamesWon;
                } else {
                    tempInt = numGamesPlayed;
                }


                if(tempMoodModifier <= -5) {
                    tempInt = numGamesPlayed;
                    tempFactor = 1;
                } else {
                    tempFactor = (int) Mathf.Ceil((tempMoodModifier / 2f)) + 3;

                }

            } else {
                tempInt = numGamesWon;
                tempFactor = 3;
            }

            if(tempInt % tempFactor == 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same scheme as isSpeedUp for difficulty steps, keyed by BLOOD_PRESSURE with a base of 5.
        /// That is every 5th win without the key or at 0, and every win at -5 or lower. Otherwise
        /// games played are counted against ceil(value/2)+5, so 3 gives 7 and -4 gives 3.
        /// </summary>
        public bool isDiffUp() {
            int tempInt;
            int tempFactor = 0;
            if(modDict.ContainsKey(Stats.BLOOD_PRESSURE)) {
                int tempDiffModifier = modDict[Stats.BLOOD_PRESSURE];
                if(tempDiffModifier == 0) {
                    tempInt = numGamesWon;
                } else {
                    tempInt = numGamesPlayed;
                }

                if(tempDiffModifier <= -5) {
                    tempInt = numGamesPlayed;
                    tempFactor = 1;
                } else {
                    tempFactor = (int) Mathf.Ceil((tempDiffModifier / 2f)) + 5;

                }

            } else {
                tempInt = numGamesWon;
                tempFactor = 5;
            }

            if(tempInt % tempFactor == 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates counters, lives and score for the finished minigame and returns result events in
        /// the order main plays them. A win queues the win animation, then any speed-up, difficulty
        /// step and black heart removal. A loss queues the life-down animation, then any heart
        /// effect, then game over and modded coins.
        /// </summary>
        public List<ResultEvents> processResults(RMinigame tMinigame) {
            List<ResultEvents> tempList = new List<ResultEvents>();

            numGamesPlayed++;

            if(tMinigame.isWin) {
                numGamesWon++;
                tempList.Add(new ResultEvents(resultEventWin));
                Debug.Log("HEY HEY YOU YOU I DONT LIKE YOUR BOYFRIEND");
                Debug.Log(tMinigame.score);
                Debug.Log(scoreMultiplier);
                // The score added is the minigame score times scoreMultiplier, truncated: 500 at
                // 1.2544 adds 627.
                score += (int) (tMinigame.score * scoreMultiplier);
                Debug.Log(score);
                // Both counters are already incremented, so the first win is checked with a count
                // of 1.
                if(isSpeedUp()) {
                    tempList.Add(new ResultEvents(resultEventFaster));
                }

                if(isDiffUp()) {
                    tempList.Add(new ResultEvents(resultEventHarder));
                }


                // A negative IMMUNITY counts up by one per win; reaching zero queues the black
                // heart's removal.
                if(modDict.ContainsKey(Stats.IMMUNITY) && modDict[Stats.IMMUNITY] < 0) {
                    modDict[Stats.IMMUNITY]++;

                    if(modDict[Stats.IMMUNITY] == 0) {
                        tempList.Add(new ResultEvents(resultBlackHeartRemoved));
                    }
                }

            } else {
                numLives--;
                tempList.Add(new ResultEvents(resultEventLose)); // This is the animation to show you lose a life.
                
                // The sign of IMMUNITY picks the heart: negative is black, positive is golden.
                // Both events add the value to coinsAwarded and remove the key, so each fires
                // once.
                if(modDict.ContainsKey(Stats.IMMUNITY) && modDict[Stats.IMMUNITY] != 0) {
                    if(modDict[Stats.IMMUNITY] < 0) {
                        Debug.Log("BLACK HEARTTTTT");
                        tempList.Add(new ResultEvents(resultBlackHeart));
                    }else {
                        tempList.Add(new ResultEvents(resultGoldenHeart)); // Checking for immunity happens in individual events.
                    }
                }

                // Game over is queued after the heart effect, so heart coins are counted before
                // the final total; modded coins come last and scale that total.
                if(numLives == 0) {
                    tempList.Add(new ResultEvents(resultEventGameOver)); // Are we at zero? TOO BAD SO SAD BYE
                    if(modDict.ContainsKey(Stats.MOOD) && modDict[Stats.MOOD] != 0) {
                        tempList.Add(new ResultEvents(resultModdedCoins));
                    }
                }
            }

            return tempList;
        }

        /// <summary>
        /// Scales the run's coins by MOOD after game over has added the score conversion. A
        /// negative MOOD divides by 1+|MOOD| (MOOD -3 turns 40 coins into 10); a positive one
        /// multiplies by 1+MOOD (MOOD 2 triples them). The cast truncates.
        /// </summary>
        public IEnumerator resultModdedCoins() {
            if(isRevivable) {
                Debug.Log("Heyooo");
                yield return new WaitForSeconds(1);
                int tempInt = modDict[Stats.MOOD];
                float tempFactor;
                if(tempInt < 0) {
                    tempFactor = 1f / (1 + Mathf.Abs(tempInt));
                } else {
                    tempFactor = 1 + tempInt; 
                }
                Debug.Log("tempFactor" + tempFactor);
                coinsAwarded = (int)(coinsAwarded * tempFactor);
                Debug.Log("StartIncrement called");
                startIncrement(coinText, coinsAwarded);
            }
        }

        /// <summary>
        /// Removing the key ends the black heart for the rest of the run, so later losses queue no
        /// heart event.
        /// </summary>
        public IEnumerator resultBlackHeartRemoved() {
            anim.Play("RemoveBlackAnim");
            // Remove from ModDict officially!
            modDict.Remove(Stats.IMMUNITY);
            yield return new WaitForSeconds(1);
        }

        /// <summary>
        /// Adds the positive IMMUNITY value as coins, then drops the key.
        /// </summary>
        public IEnumerator resultGoldenHeart() {
            anim.Play("GoldenHeartAnim");
            coinsAwarded += modDict[Stats.IMMUNITY];
            modDict.Remove(Stats.IMMUNITY);
            Debug.Log("StartIncrement called");
            startIncrement(coinText, coinsAwarded);

            yield return new WaitForSeconds(0.5f);
            anim.Play("Default");
        }

        /// <summary>
        /// Adds the negative IMMUNITY value, lowering coinsAwarded: IMMUNITY -2 turns 10 coins into
        /// 8. The key is removed after the counter starts.
        /// </summary>
        public IEnumerator resultBlackHeart() {
            anim.Play("BlackHeartAnim");
            coinsAwarded += modDict[Stats.IMMUNITY];
            yield return new WaitForSeconds(0.5f);
            Debug.Log("StartIncrement called");
            startIncrement(coinText, coinsAwarded);
            modDict.Remove(Stats.IMMUNITY);
            yield return new WaitForSeconds(0.5f);
            anim.Play("Default");
        }

        public IEnumerator resultEventWin() {
            anim.Play("ScoreUpAnim");
            yield return new WaitForSeconds(1f);
            anim.Play("Default");
        }

        public IEnumerator resultEventLose() {
            Debug.Log("We should be playing the lifedownanim");
            anim.Play("LifeDownAnim");
            yield return new WaitForSeconds(1f);
            anim.Play("Default");
        }

        /// <summary>
        /// Counts scoreText up to the score that processResults has already updated.
        /// </summary>
        public void AEresultEventWin() {
            Debug.Log("StartIncrement called");
            startIncrement(scoreText, score);
        }

        /// <summary>
        /// Shows the life count after processResults has already taken the life away.
        /// </summary>
        public void AEresultEventLose() {
            heartText.text = "x" + numLives;
        }

        /// <summary>
        /// Converts score to coins at conversionRate, truncating: 1260 points give 50. In the
        /// default mode the whole score is converted and remembered in scoreBookmark; in additive
        /// mode only the score earned since that bookmark is converted.
        /// </summary>
        public int applyCoinReward() {
            int tempInt = 0;
            if(!isAdditive) {
                scoreBookmark = score;
                tempInt += (int)(score / (conversionRate * 1f));
                Debug.Log("score = " + score);
                Debug.Log("conversionRate = " + conversionRate);
                Debug.Log(tempInt);
            } else {
                scoreDifference = score - scoreBookmark;
                tempInt += (int)(scoreDifference / (conversionRate * 1f));
                Debug.Log("Did the difference... " + tempInt);
            }
            return tempInt;
        }

        /// <summary>
        /// Ends the run: resetting Time.timeScale undoes all speed-ups, then the converted score is
        /// added to coinsAwarded and coinText counts up. A still revivable run plays the revive
        /// variant and shows only backButton; otherwise tryAgainButton is shown as well.
        /// </summary>
        public IEnumerator resultEventGameOver() {
            Time.timeScale = 1;
            Debug.Log("resultEventGameOver called!");
            coinsAwarded += applyCoinReward();
            Debug.Log("StartIncrement called");
            startIncrement(coinText, coinsAwarded);

            if(isRevivable) {
                anim.Play("FinalResultsReviveAnim");
                yield return new WaitForSeconds(2);
                backButton.SetActive(true);
            } else {
                anim.Play("FinalResultsAnim");
                yield return new WaitForSeconds(2);
                Debug.Log("resultEventGameOver animation complete.");
                backButton.SetActive(true);
                tryAgainButton.SetActive(true);
            }
        }

        /// <summary>
        /// Raises difficulty one step, from EASY to MEDIUM to HARD, staying at HARD, and plays the
        /// harder animation.
        /// </summary>
        public IEnumerator resultEventHarder() {
            switch(difficulty) {
                case Difficulty.EASY:
                    difficulty = Difficulty.MEDIUM;
                    break;
                case Difficulty.MEDIUM:
                    difficulty = Difficulty.HARD;
                    break;
                case Difficulty.HARD:
                    break;
            }
            Debug.Log("resultEventHarder called!");
            anim.Play("HarderAnim");
            yield return new WaitForSeconds(1);
            Debug.Log("resultEventHarder animation complete.");
            yield return null;
        }

        /// <summary>
        /// After its animation, speeds everything up by 12%. Time scale, score multiplier and music
        /// pitch all compound, so three speed-ups give about 1.405.
        /// </summary>
        public IEnumerator resultEventFaster() {
            Debug.Log("resultEventFaster called!");
            anim.Play("FasterAnim");
            yield return new WaitForSeconds(1);
            Debug.Log("resultEventFastser animation complete.");

            Time.timeScale *= 1.12f;
            scoreMultiplier *= 1.12f;
            // The label truncates to two decimals: 1.2544 shows as x 1.25.
            multiplierValue.text = "x " + ((int)((scoreMultiplier * 100))/100f).ToString();
            multiplierValueBg.text = "x " + ((int)((scoreMultiplier * 100))/100f).ToString();
            bgmSource.pitch *= 1.12f;


            yield return null;
        }

        /// <summary>
        /// Starts incrementValue without waiting for it to finish.
        /// </summary>
        public void startIncrement(Text tText, int tNewValue, float tDuration = 0.5f) {
            StartCoroutine(incrementValue(tText, tNewValue, tDuration));
        }

        /// <summary>
        /// Animates a numeric Text from its current value to tNewValue in about tDuration seconds.
        /// Each frame it moves the difference times Time.deltaTime divided by tDuration, clamping
        /// at the target. The text must parse as a number. Time.deltaTime is scaled, so after
        /// speed-ups the count finishes sooner in real time. Example: 0 to 100 over 0.5 s at 60
        /// frames a second steps about 3.3 per frame.
        /// </summary>
        public IEnumerator incrementValue(Text tText, int tNewValue, float tDuration = 0.5f, float tDelay = 0) {
            yield return new WaitForSeconds(tDelay);
            Debug.Log("heya, increment this yeeea");
            float tempOldValue = float.Parse(tText.text);
            Debug.Log("Old value = " + tempOldValue);
            float tempNewValue = tNewValue;
            Debug.Log("New value = " + tempNewValue);
            float tempDifference = tempNewValue - tempOldValue;
            Debug.Log("Difference = " + tempDifference);

            if(tempDifference > 0) {
                while(tempNewValue > tempOldValue) {
                    tempOldValue += (Time.deltaTime * tempDifference)/tDuration;
                    if(tempOldValue >= tempNewValue) {
                        tempOldValue = tempNewValue;
                    }

                    tText.text = ((int)tempOldValue).ToString();
                    yield return null;
                }
            } else {
                // Also covers a zero difference: the loop condition is false, so the text is left
                // unchanged.
                while(tempNewValue < tempOldValue) {
                    tempOldValue += (Time.deltaTime * tempDifference)/tDuration;
                    if(tempOldValue <= tempNewValue) {
                        tempOldValue = tempNewValue;
                    }

                    tText.text = ((int)tempOldValue).ToString();
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Same counter as incrementValue; gameBonusRoll uses it with a 2 second duration.
        /// </summary>
        public IEnumerator incrementScoreBonusRoll(Text tText, int tNewValue, float tDuration = 0.5f, float tDelay = 0) {
            yield return new WaitForSeconds(tDelay);
            Debug.Log("heya, increment this yeeea");
            float tempOldValue = float.Parse(tText.text);
            Debug.Log("Old value = " + tempOldValue);
            float tempNewValue = tNewValue;
            Debug.Log("New value = " + tempNewValue);
            float tempDifference = tempNewValue - tempOldValue;
            Debug.Log("Difference = " + tempDifference);

            if(tempDifference > 0) {
                while(tempNewValue > tempOldValue) {
                    tempOldValue += (Time.deltaTime * tempDifference)/tDuration;
                    if(tempOldValue >= tempNewValue) {
                        tempOldValue = tempNewValue;
                    }

                    tText.text = ((int)tempOldValue).ToString();
                    yield return null;
                }
            } else {
                while(tempNewValue < tempOldValue) {
                    tempOldValue += (Time.deltaTime * tempDifference)/tDuration;
                    if(tempOldValue <= tempNewValue) {
                        tempOldValue = tempNewValue;
                    }

                    tText.text = ((int)tempOldValue).ToString();
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Leaves the results screen. On the first call the score is checked for achievements and
        /// for a scoreboard place; a qualifying score shows the entry prompt and marks the run
        /// processed, so the next call leaves. Otherwise it stops the music, resets the buttons and
        /// loads the main scene.
        /// </summary>
        public void toTown() {
            if(!isHighScoreProcessed) {
                
                Debug.Log ("CHECKING FOR ACHIEVEMENTS");
                scoreboard.evaluateScoreForAchievement(score);
                scoreboard.Start();
                if(scoreboard.checkScores(score)) {
                    isHighScoreProcessed = true;
                    scoreboard.gameObject.SetActive(true);
                    Debug.Log(score);
                    scoreboard.addScorePrompt();
                } else {
                    bgmSource.Stop();
                    anim.Play("Default");
                    backButton.SetActive(true);
                    watchAdButton.SetActive(false);
                    tryAgainButton.SetActive(false);
                    StartCoroutine(launchMain());
                }
            } else {
                bgmSource.Stop();
                anim.Play("Default");
                backButton.SetActive(true);
                watchAdButton.SetActive(false);
                tryAgainButton.SetActive(false);
                StartCoroutine(launchMain());
            }
        }


        public IEnumerator launchMain() {
            // Coins are credited here, when leaving (or by restart, at try again), so coins shown on
            // the results screen are not in the wallet until then.
            MITEVIK.instance.wallet.incrementCoins(coinsAwarded);
            bgmSource.Stop();
            resultsBG.SetActive(false);
            MITEVIK.instance.loadingScreen.SetActive(true);
            MITEVIK.instance.transitions.enableLoadingIcon();
            // After game over Time.timeScale is back to 1, so this wait is three real seconds.
            yield return new WaitForSeconds(3);
            UnityEngine.SceneManagement.SceneManager.LoadScene("RMain");
        }

        /// <summary>
        /// Reports an ad view tagged with the level name RGame; it is virtual, so a subclass can
        /// replace it.
        /// </summary>
        protected virtual void sendKochavaAdViewEvent() {
			Kochava.FireEventStandard(new FireEventParameters (FireEventType.ADVIEW) { level = "RGame" });
        }
    }
}
