/*
 * Runs the town scene: it makes sure the shared MITEVIK instance and its music exist, lets any
 * daily reward play out, then hides locked buildings, lists the player's modifiers and starts
 * whichever tutorial the saved flags select. Clicking a modifier equips it, up to three at once.
 * Each click rebinds the button between equip and unequip, adds or removes a highlight, and
 * rebuilds modDict, the per-stat sum that drives the difficulty, speed, lives, shield, coin and
 * skip/redo displays. Building buttons and panning are switched off during the reward, tutorials
 * and mod menu and switched on afterwards. launchGame hands modDict to the MITEVIK instance before
 * loading the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MITEVIK {
    public class RMain : MonoBehaviour {
        public RTownPanning panning;
        public GameObject scoreboard;

        public Sprite[] painScale;
        public SpriteRenderer modDifficultySpriteRenderer;
        public SpriteRenderer modSpeedSpriteRenderer;
        public GameObject blackHeart, goldHeart, failRedo, gameSkip;
        public TMPro.TextMeshPro heartText, goldText, blackText, failRedoText, gameSkipText, coinMultiplierText;
        public GameObject modHighlight;

        public Animator anim;
        public GameObject modContainer, modContent;
        /// <summary>
        /// Filled only by updateModUI, so if no modifier is ever equipped or unequipped, launching
        /// passes this empty dictionary on.
        /// </summary>
        Dictionary<Stats, int> modDict = new Dictionary<Stats, int>();

        public AudioSource townBGM, townSFX;
        public AudioClip gameStartSFX;

        [Header("Buttons")]
        public GameObject gameButton;
        public GameObject blimpButton;
        public GameObject galleryButton;
        public GameObject storeButton;
        public GameObject dykButton;
        public GameObject town;
        /// <summary>
        /// Holds the cloned mod objects, not the prefabs, and equipModifier keeps it at three or
        /// fewer.
        /// </summary>
        public List<GameObject> equippedMods = new List<GameObject>();
        public RDailyReward dailies;

        /// <summary>
        /// Creates the shared instance when the town is opened directly, and hides overlays that a
        /// previous scene transition left visible. It reuses the persistent bgm source, so music
        /// that is already playing carries on without restarting.
        /// </summary>
        public void Awake() {
            if (MITEVIK.instance == null) {
                MITEVIK.createInstance();
            }

            MITEVIK.instance.loadingScreen.SetActive(false);
            MITEVIK.instance.splashScreen.SetActive(false);
            MITEVIK.instance.transitions.disableLoadingIcon();

            townBGM = MITEVIK.instance.bgm;

            if (!MITEVIK.instance.bgm.isPlaying) {
                MITEVIK.instance.bgm.Play();
            }

            StartCoroutine(initTown());
        }

        public IEnumerator initTown() {
            // The four building buttons and panning stay off until the reward coroutine finishes,
            // and loadData only runs after that, so tutorials never start over the reward.
            if (dailies.getIsEligible()) {
                // DISABLE PANNING AND MENU BUTTONS
                panning.enabled = false;
                blimpButton.GetComponent<RMonoButton>().enabled = false;
                gameButton.GetComponent<RMonoButton>().enabled = false;
                storeButton.GetComponent<RMonoButton>().enabled = false;
                galleryButton.GetComponent<RMonoButton>().enabled = false;

                yield return StartCoroutine(dailies.getDailyReward());

                panning.enabled = true;
                blimpButton.GetComponent<RMonoButton>().enabled = true;
                gameButton.GetComponent<RMonoButton>().enabled = true;
                storeButton.GetComponent<RMonoButton>().enabled = true;
                galleryButton.GetComponent<RMonoButton>().enabled = true;
            }

            loadData();
        }

        // Hide buildings if locked
        public void populateBuildings(RPlayerData tData) {
            // Only hides buttons and never shows them again, so an unlock takes effect on the next
            // town load.
            if (!tData.isStoreUnlocked) {
                storeButton.SetActive(false);
            }

            if (!tData.isGalleryUnlocked) {
                galleryButton.SetActive(false);
            }
        }

        public void populateMods(RPlayerData tData) {
            // Each mod from RDrone.getPlayerMods is cloned into a new container under modContent.
            // SetParent with false keeps the clone's local values, which are then set explicitly:
            // the mod at 30x scale, the container at 1.
            GameObject[] mods = RDrone.getPlayerMods();
            foreach (GameObject go in mods) {
                GameObject tempContainer = Instantiate(modContainer);
                tempContainer.transform.SetParent(modContent.transform, false);

                GameObject tempMod = Instantiate(go);
                tempMod.name = go.name;
                tempMod.transform.SetParent(tempContainer.transform, false);
                tempMod.transform.localPosition = Vector3.zero;
                tempMod.transform.localScale = new Vector3(30, 30, 30);

                tempContainer.transform.localScale = Vector3.one;
                tempContainer.SetActive(true);
                tempMod.SetActive(true);

                // The Button goes on the container, the mod's parent, which is where equipModifier
                // and unequipModifier look it up through transform.parent.
                UnityEngine.UI.Button tempButton = tempMod.transform.parent.gameObject.AddComponent<UnityEngine.UI.Button>();
                formatToEquip(tempButton, tempMod);
            }  
        }

        // Creates a clickable mod that gets equipped when clicked
        public void formatToEquip(Button tButton, GameObject tGO) {
            // The RModifier is captured once, so each listener always acts on its own mod.
            RModifier tempRM = tGO.GetComponent<RModifier>();
            tButton.onClick.AddListener(delegate {
                equipModifier(tempRM);
            });
        }

        // Creates a clickable mod that gets unequipped when clicked
        public void formatToUnequip(Button tButton, GameObject tGO) {
            RModifier tempRM = tGO.GetComponent<RModifier>();
            tButton.onClick.AddListener(delegate {
                unequipModifier(tempRM);
            });
        }

        // Unequip modifiier from script and player data and remove UI
        public void unequipModifier(RModifier tModifier) {
            // All listeners are cleared before rebinding, or one click would fire both the old
            // equip and the new unequip handler. The highlight is found among the container's
            // children because equipModifier parents it under the mod.
            equippedMods.Remove(tModifier.gameObject);

            UnityEngine.UI.Button tempButton = tModifier.transform.parent.gameObject.GetComponent<UnityEngine.UI.Button>();
            tempButton.onClick.RemoveAllListeners();
            formatToEquip(tempButton, tModifier.gameObject);

            RModHighlighter tempHighlighter = tempButton.gameObject.GetComponentInChildren<RModHighlighter>();
            Destroy(tempHighlighter.gameObject);

            updateModUI();
        }

        // Equip modifier in script and player data and create highlight UI
        public void equipModifier(RModifier tModifier) {
            // With three mods already equipped, a fourth click does nothing and its button stays
            // bound to equip.
            if (equippedMods.Count < 3) {
                equippedMods.Add(tModifier.gameObject);

                UnityEngine.UI.Button tempButton = tModifier.transform.parent.gameObject.GetComponent<UnityEngine.UI.Button>();
                tempButton.onClick.RemoveAllListeners();
                formatToUnequip(tempButton, tModifier.gameObject);

                GameObject tempHighlighter = Instantiate(modHighlight);
                // Parenting the highlight to the mod lets unequipModifier find it later with
                // GetComponentInChildren on the container.
                tempHighlighter.transform.SetParent(tModifier.transform, false);
                tempHighlighter.transform.localPosition = Vector3.zero;
                tempHighlighter.transform.localScale = new Vector3(2, 2, 0);

                updateModUI();
            }
        }

        // Update Mod statistics UI based on equipped modifiers
        public void updateModUI() {
            // A fresh dictionary is built on every call, with all six stats seeded at 0, so every
            // display is reset even after the last mod is unequipped. For example, mod A with
            // ENERGY +1 and MOOD +1 plus mod B with ENERGY -2 gives ENERGY -1 and MOOD 1. Any key
            // other than the six is still summed, but the switch below ignores it.
            modDict = new Dictionary<Stats, int>();

            // Populate list with no modifications
            modDict.Add(Stats.BLOOD_PRESSURE, 0);
            modDict.Add(Stats.CONCENTRATION, 0);
            modDict.Add(Stats.ENERGY, 0);
            modDict.Add(Stats.IMMUNITY, 0);
            modDict.Add(Stats.MOOD, 0);
            modDict.Add(Stats.SLEEP, 0);

            // Tally up all equipped modifiers
            foreach (GameObject go in equippedMods) {
                RModifier tempMod = go.GetComponent<RModifier>();

                // Handling for stat 1
                if (!modDict.ContainsKey(tempMod.stat1)) {
                    modDict.Add(tempMod.stat1, tempMod.stat1Level);
                }
                else {
                    modDict[tempMod.stat1] += tempMod.stat1Level;
                }

                // Handling for stat 2
                if (tempMod.stat2 != Stats.NULL) {
                    if (!modDict.ContainsKey(tempMod.stat2)) {
                        modDict.Add(tempMod.stat2, tempMod.stat2Level);
                    }
                    else {
                        modDict[tempMod.stat2] += tempMod.stat2Level;
                    }
                }
            }

            // Update UI to reflect changes
            foreach (Stats stat in modDict.Keys) {
                switch (stat) {
                    case Stats.BLOOD_PRESSURE:
                        setBloodPressure(modDict[stat]);
                        break;
                    case Stats.CONCENTRATION:
                        setConcentration(modDict[stat]);
                        break;
                    case Stats.ENERGY:
                        setEnergy(modDict[stat]);
                        break;
                    case Stats.IMMUNITY:
                        setImmunity(modDict[stat]);
                        break;
                    case Stats.MOOD:
                        setMood(modDict[stat]);
                        break;
                    case Stats.SLEEP:
                        setSleep(modDict[stat]);
                        break;
                }
            }
        }

        // 7 difficulty levels
        public void setBloodPressure(int tLevel) {
            // Max level condition
            if (tLevel < -8) {
                modDifficultySpriteRenderer.sprite = painScale[0];
            }
            else if (tLevel < -4) {
                modDifficultySpriteRenderer.sprite = painScale[1];
            }
            else if (tLevel < 0) {
                modDifficultySpriteRenderer.sprite = painScale[2];
            }
            else if (tLevel == 0) {
                modDifficultySpriteRenderer.sprite = painScale[3];
            }
            else if (tLevel < 3) {
                modDifficultySpriteRenderer.sprite = painScale[4];
            }
            else if (tLevel < 6) {
                modDifficultySpriteRenderer.sprite = painScale[5];
            }
            else {
                modDifficultySpriteRenderer.sprite = painScale[6];
            }
        }

        // 7 speed levels
        public void setConcentration(int tLevel) {
            // Max level condition
            if(tLevel < -9) {
                modSpeedSpriteRenderer.sprite = painScale[0];
            }
            else if (tLevel < -6) {
                modSpeedSpriteRenderer.sprite = painScale[1];
            }
            else if (tLevel < 0) {
                modSpeedSpriteRenderer.sprite = painScale[2];
            }
            else if (tLevel == 0) {
                modSpeedSpriteRenderer.sprite = painScale[3];
            }
            else if (tLevel < 3) {
                modSpeedSpriteRenderer.sprite = painScale[4];
            }
            else if (tLevel < 6) {
                modSpeedSpriteRenderer.sprite = painScale[5];
            }
            else {
                modSpeedSpriteRenderer.sprite = painScale[6];
            }
        }

        // There's only 5 different possibilities for energy so we literally just convert tLevel to lives
        public void setEnergy(int tLevel) {
            // For example, level -2 gives 1 life and -3 gives 0, which is raised to 1, while +2
            // gives 5. There is no upper limit.
            int lives = 3 + tLevel;

            // Always keep at least one life
            if(lives <= 0) {
                lives = 1;
            }

            heartText.text = "x " + lives;
        }

        // Handling for guardian and holy shield modifiers
        public void setImmunity(int tLevel) {
            // Deactivate both shields if tLevel is 0
            if(tLevel == 0) {
                blackHeart.gameObject.SetActive(false);
                goldHeart.gameObject.SetActive(false);
            }
            else if (tLevel < 0) {
                blackHeart.gameObject.SetActive(true);
                goldHeart.SetActive(false);
                blackText.text = "lv. " + Mathf.Abs(tLevel);
            }
            else {
                goldHeart.gameObject.SetActive(true);
                blackHeart.SetActive(false);
                goldText.text = "lv. " + Mathf.Abs(tLevel);
            }
        }

        // Handling for good/bad vibes and coin multiplier
        public void setMood(int tLevel) {
            // Revert back to original amount
            if (tLevel == 0) {
                coinMultiplierText.text = " x 1";
            }
            // We now have a divider because you can now fractionalize your coin earnings
            else if (tLevel < 0) {
                // The shown factor is the level's magnitude plus one. For example, -2 shows " / 3"
                // and 1 shows " x 2".
                coinMultiplierText.text = " / " + (Mathf.Abs(tLevel) + 1);
            }
            // Larger coin multiplier
            else {
                coinMultiplierText.text = " x " + (tLevel + 1);
            }
        }

        // Handling for a fail redo, skip level
        public void setSleep(int tLevel) {
            // Disable both icons if tLevel is 0
            if (tLevel == 0) {
                gameSkip.gameObject.SetActive(false);
                failRedo.gameObject.SetActive(false);
            }
            else if (tLevel < 0) {
                failRedo.gameObject.SetActive(true);
                gameSkip.SetActive(false);
                failRedoText.text = "lv. " + Mathf.Abs(tLevel);
            }
            else {
                gameSkip.gameObject.SetActive(true);
                failRedo.SetActive(false);
                gameSkipText.text = "lv. " + Mathf.Abs(tLevel);
            }
        }

        // Animate Mod Menu ON/OFF and disable town interactions
        public void enableModSelect() {
            // Turns off the same four buttons and panning that disableModSelect turns back on, so
            // the two must be kept in step.
            storeButton.GetComponent<RMonoButton>().enabled = false;
            gameButton.GetComponent<RMonoButton>().enabled = false;
            galleryButton.GetComponent<RMonoButton>().enabled = false;
            blimpButton.GetComponent<RMonoButton>().enabled = false;
            town.GetComponent<RTownPanning>().enabled = false;

            anim.Play("ToggleModOn");
        }

        public void disableModSelect() {
            storeButton.GetComponent<RMonoButton>().enabled = true;
            gameButton.GetComponent<RMonoButton>().enabled = true;
            galleryButton.GetComponent<RMonoButton>().enabled = true;
            blimpButton.GetComponent<RMonoButton>().enabled = true;
            town.GetComponent<RTownPanning>().enabled = true;

            anim.Play("ToggleModOff");
        }

        // Initializes the town from player data
        public void loadData() {
            RPlayerData tData = null;

            // Tests if MITEVIK instance exists
            if (MITEVIK.instance != null) {
                tData = MITEVIK.instance.data;

                populateBuildings(tData);
                populateMods(tData);

                if (tData.isTutorialModeEnabled) {
                    if (tData.isFirstGameTutorial) {
                        StartCoroutine(executeFirstTutorial());
                    }
                    else if (tData.isFirstStoreTutorial) {
                        StartCoroutine(executeStoreTutorial());
                    }
                    else if (tData.isFirstGalleryInGalleryTutorial && !tData.isFirstStoreInStoreTutorial) {
                        StartCoroutine(executeGalleryTutorial());
                    }
                    else if (!tData.NOTisFirstDYKTutorial && !tData.isFirstGalleryInGalleryTutorial) {
                        StartCoroutine(executeDYKTutorial());
                    }
                }
            }

            // Reads MITEVIK.instance outside the null check above, so it assumes the instance exists;
            // Awake creates it before this runs.
            if (MITEVIK.instance.isGPGSEnabled) {
                if (MITEVIK.instance.data.NOTisFirstDYKTutorial) {
                    MITEVIK.instance.gpgAchievements.awardAchievement("ACHIEVEMENT_ID_PLACEHOLDER", 100f);
                }
            }
            else {
                if (MITEVIK.instance.gpgAchievements != null) {
                    MITEVIK.instance.gpgAchievements.checkAuthenticication();
                }
            }
        }

        public IEnumerator executeDYKTutorial() {
            // Like the other tutorial runners, this stops the town music, locks interaction, waits
            // for the tutorial coroutine and then unlocks. Only executeFirstTutorial restarts the
            // music at the end.
            this.townBGM.Stop();
            town.GetComponent<RTownPanning>().enabled = false;
            blimpButton.GetComponent<RMonoButton>().enabled = false;
            gameButton.GetComponent<RMonoButton>().enabled = false;
            storeButton.GetComponent<RMonoButton>().enabled = false;
            galleryButton.GetComponent<RMonoButton>().enabled = false;
            
            yield return StartCoroutine(MITEVIK.instance.tutorials.dykTutorial(this));

            town.GetComponent<RTownPanning>().enabled = true;
            gameButton.GetComponent<RMonoButton>().enabled = true;
            storeButton.GetComponent<RMonoButton>().enabled = true;
            galleryButton.GetComponent<RMonoButton>().enabled = true;
            blimpButton.GetComponent<RMonoButton>().enabled = true;
            
            Debug.Log("umm ok hello");
        }

        public IEnumerator executeModTutorial() {
            yield return StartCoroutine(MITEVIK.instance.tutorials.modifierTutorial(this));
            // Only panning is switched back on after the modifier tutorial; no buttons are changed
            // here.
            town.GetComponent<RTownPanning>().enabled = true;
        }

        public IEnumerator executeGalleryTutorial() {
            this.townBGM.Stop();
            blimpButton.GetComponent<RMonoButton>().enabled = false;
            gameButton.GetComponent<RMonoButton>().enabled = false;
            storeButton.GetComponent<RMonoButton>().enabled = false;
            town.GetComponent<RTownPanning>().enabled = false;

            yield return StartCoroutine(MITEVIK.instance.tutorials.galleryTutorial(this));

            gameButton.GetComponent<RMonoButton>().enabled = true;
            storeButton.GetComponent<RMonoButton>().enabled = true;
            town.GetComponent<RTownPanning>().enabled = true;
            blimpButton.GetComponent<RMonoButton>().enabled = true;
        }

        public IEnumerator executeFirstTutorial() {
            this.townBGM.Stop();
            gameButton.GetComponent<RMonoButton>().enabled = false;
            town.GetComponent<RTownPanning>().enabled = false;
            blimpButton.GetComponent<RMonoButton>().enabled = false;

            yield return StartCoroutine(MITEVIK.instance.tutorials.firstTutorial(this));

            blimpButton.GetComponent<RMonoButton>().enabled = true;
            gameButton.GetComponent<RMonoButton>().enabled = true;
            town.GetComponent<RTownPanning>().enabled = true;
            townBGM.Play();
        }

        public IEnumerator executeStoreTutorial() {
            this.townBGM.Stop();
            blimpButton.GetComponent<RMonoButton>().enabled = false;
            gameButton.GetComponent<RMonoButton>().enabled = false;
            storeButton.GetComponent<RMonoButton>().enabled = false;
            town.GetComponent<RTownPanning>().enabled = false;

            yield return StartCoroutine(MITEVIK.instance.tutorials.storeTutorial(this));

            storeButton.GetComponent<RMonoButton>().enabled = true;
            blimpButton.GetComponent<RMonoButton>().enabled = true;
            gameButton.GetComponent<RMonoButton>().enabled = true;
            town.GetComponent<RTownPanning>().enabled = true;
        }

        public void loadGame() {
            StartCoroutine(launchGame());
        }

        public void startGameLaunch() {
            StartCoroutine(launchGame());
        }

        /// <summary>
        /// Shows the loading overlay right away, then waits for the start sound plus one second.
        /// The loadScene call that follows waits 5 s more, so a 2 s clip gives about 8 s in total.
        /// modDict is handed over just before the load, so the game scene sees the final equipped
        /// stats.
        /// </summary>
        public IEnumerator launchGame() {
            MITEVIK.instance.transitions.enableLoadingIcon();
            MITEVIK.instance.loadingScreen.SetActive(true);

            townBGM.Stop();
            townSFX.PlayOneShot(gameStartSFX);

            yield return new WaitForSeconds(gameStartSFX.length + 1);

            MITEVIK.instance.modDict = modDict;
            MITEVIK.instance.loadScene("RGame", false, 5f);
        }

        public void loadStore() {
            // The store and gallery use the splash path, with its fixed 1.5 s transition.
            MITEVIK.instance.loadScene("RStore2", true);
        }

        public void loadGallery() {
            MITEVIK.instance.loadScene("RGallery2", true);
        }

        public void loadGameShow() {
            // Sets the next DYK time to 24 hours from now before leaving for the game show.
            MITEVIK.instance.data.nextDYKAvailable = System.DateTime.Now.AddDays(1);
            MITEVIK.instance.loadScene("RGameShow", true);
        }
    }
}
