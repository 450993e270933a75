/*
 * Keeps one persistent game object that holds the player data, shared libraries, UI overlays and
 * audio across every scene. createInstance clones the "Game Prefab" resource, and that clone's
 * Awake registers the first copy as instance, keeps it alive through scene loads and destroys any
 * later copy. Awake also loads the saved player data, or starts fresh in the editor when isNewFile
 * is set, and copies coins and gems into the wallet. The data is saved when the app is paused or
 * quits. Scene changes go through loadScene, which runs a loading-screen or splash coroutine
 * first, and togglePause freezes Time.timeScale and later restores the earlier value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MITEVIK {
    public class MITEVIK : MonoBehaviour {
        [Header("Instance Properties")]
        // Global instance
        static public MITEVIK instance;

        // Data
        public RPlayerData data;

        public RTransition transitions;

        // Tutorials
        public RTutorial tutorials;

        // Misc
        public RDailyReward dailies;
        public GameObject loadingScreen;
        public GameObject splashScreen;

        // Libraries
        public RCardLibrary cardLibrary;
        public RModifierLibrary modLibrary;
        public RCollectibleLibrary collectibleLibrary;
        public Dictionary<Stats, int> modDict;

        // Interfaces
        public RDialogueBox dialogueBox;
        public RCollectibleReward reward;
        public GameObject gemStore;

        [Header("Pause Menu")]
        // Pause menu
        public GameObject pauseMenu;
        public GameObject pauseButton;
        public GameObject achievementMenuButton;
        protected bool _isPaused;
        /// <summary>
        /// Holds the time scale from just before pausing, so unpausing restores it (for example
        /// 0.5) instead of forcing 1.
        /// </summary>
        protected float previousTimeScale = 1;

        [Header("Audio")]
        // Audio
        public RSoundManager soundManager;

        [Header("Trackers and Social")]
        // Trackers
        public bool isKochavaTracking;

        // Allow start up after failed authentication
        public bool isGPGSEnabled;
        public RGPGAchievements gpgAchievements;

        [Header("Debug Options")]
        public bool isNewFile;
        public int debugCoins;

        public int debugGems;
        public bool debugAllCards;
        public bool debugModifierBuffet;

        public RWallet wallet;
        public AudioSource bgm;

        /// <summary>
        /// Does nothing when an instance is already registered. The clone sets instance in its own
        /// Awake, which Unity runs inside Instantiate for an active object, so callers can use
        /// instance right after this returns.
        /// </summary>
        static public void createInstance() {
            if (instance == null) {
                GameObject tPrefab = Instantiate(Resources.Load("Game Prefab") as GameObject);
                tPrefab.name = "MITEVIK";
            }
        }

        void Awake() {
            if(MITEVIK.instance == null) {
                MITEVIK.instance = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else {
                Destroy(this.gameObject);
            }

            // A new file is only honoured in the editor, so builds always load saved data.
            if (this.isNewFile && Application.isEditor) {
                RPlayerData.deleteData();
                this.data = new RPlayerData();
            }
            else {
                this.data = RPlayerData.loadData();
            }

            // The wallet's amounts and texts are seeded from the loaded data, so both reflect the
            // saved coins and gems from the first frame.
            this.wallet.coinAmount = this.data.coins;
            this.wallet.coinText.text = this.data.coins.ToString();

            this.wallet.gemAmount = this.data.gems;
            this.wallet.gemText.text = this.data.gems.ToString();
        }

        /// <summary>
        /// Saves only when the app goes into the background (pauseStatus true), not when it
        /// resumes.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus) {
            if (pauseStatus) {
                this.data.saveData();
            }
        }

        private void OnApplicationQuit() {
            this.data.saveData();
        }

        /// <summary>
        /// A splash load always uses a fixed 1.5 s and ignores tDuration, while a normal load waits
        /// the full tDuration. For example, loadScene("RGallery2", true) waits 0.75 s, loads the
        /// scene, then waits 0.75 s more.
        /// </summary>
        public void loadScene(string tName, bool tIsSplash = false, float tDuration = 5f) {
            if (tIsSplash) {
                StartCoroutine(this.splashScreenLoadScene(tName, 1.5f));
            }
            else {
                StartCoroutine(this.loadingScreenLoadScene(tName, tDuration));
            }
        }

        /// <summary>
        /// Shows the loading screen and icon, waits the whole duration, then loads the scene.
        /// Nothing here hides the screen again; the town's RMain.Awake turns it off.
        /// </summary>
        public IEnumerator loadingScreenLoadScene(string tName, float tDuration = 4) {
            Debug.Log("yo waddup boi");

            this.loadingScreen.SetActive(true);
            this.transitions.enableLoadingIcon();

            yield return new WaitForSeconds(tDuration);

            UnityEngine.SceneManagement.SceneManager.LoadScene(tName);
        }

        /// <summary>
        /// Starts the transition and loads at the midpoint. The second half-wait still runs after
        /// the load because this object survives scene changes.
        /// </summary>
        public IEnumerator splashScreenLoadScene(string tName, float tDuration = 1.5f) {
            this.transitions.startTransition();
            this.transitions.enableLoadingIcon();

            yield return new WaitForSeconds(tDuration / 2);

            UnityEngine.SceneManagement.SceneManager.LoadScene(tName);

            yield return new WaitForSeconds(tDuration / 2);

            Debug.Log("Dis where we at");
            Debug.Log("Yielding for..." + tDuration + " seconds");
        }

        /// <summary>
        /// The null checks let a scene without a pause menu still pause time. When pausing, the
        /// achievement button is shown only while isGPGSEnabled is true.
        /// </summary>
        virtual public void togglePause() {
            if (this._isPaused == true) {
                if (this.pauseMenu != null) {
                    this.pauseMenu.SetActive(false);
                }

                Time.timeScale = this.previousTimeScale;
                this._isPaused = false;
            }
            else {
                if (this.pauseMenu != null) {
                    this.pauseMenu.SetActive(true);

                    if (this.achievementMenuButton != null) {
                        if (this.isGPGSEnabled) {
                            this.achievementMenuButton.SetActive(true);
                        }
                        else {
                            this.achievementMenuButton.SetActive(false);
                        }
                    }
                }

                this.previousTimeScale = Time.timeScale;
                Time.timeScale = 0f;
                this._isPaused = true;
            }
        }
    }
}
