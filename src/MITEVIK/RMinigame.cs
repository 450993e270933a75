/*
 * Base for minigames: begin plays a one-time tutorial or goes straight to main, which starts the
 * shared game timer. Whether the tutorial has been seen is kept in the player data's
 * disabledTutorials, keyed by this GameObject's name. When no MITEVIK instance exists, as when the
 * scene is opened directly, Awake creates one plus an RGame that points testGame at this object,
 * then deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MITEVIK {
    public class RMinigame : MonoBehaviour {
        public delegate void MinigameEvent();

        public string setupAnimName;
        public string tutorialAnimName;

        [Header("Components")]
        public string mgName;
        public float setupLength;
        public float tutorialLength;
        public AudioClip clip;
        public Animator anim;

        [Header("Management")]
        public float timeLimit;
        public bool isRunning = true;
        public MinigameEvent endMinigame;
        public bool isWin;
        public int score;

        [HideInInspector]
        public RGame game;

        [Header("Kochava")]
        public bool isKochavaEnabled = true;

        virtual protected void Awake() {
            if(MITEVIK.instance == null) {
                MITEVIK.createInstance();

                if (game == null) {
                    game = Instantiate(Resources.Load("RGame") as GameObject).GetComponent<RGame>();
                    game.testGame = this.gameObject;

                    this.gameObject.SetActive(false);
                }
            }
        }

        virtual public void begin() {
            RPlayerData data = MITEVIK.instance.data;

            // The name is recorded before the tutorial runs, so the tutorial is shown at most once
            // per save, even if it doesn't finish.
            if (!data.disabledTutorials.Contains(this.name)) {
                data.disabledTutorials.Add(this.name);
                StartCoroutine(tutorial());
            }
            else {
                main();
                Debug.Log("Calling main!");
            }
        }

        virtual public IEnumerator tutorial() {
            bool tempHasTutorialAnimation = false;

            // Plays the tutorial only if the controller has a clip named tutorialAnimName,
            // although the state played is always "Tutorial". Without that clip, main runs at
            // once.
            AnimationClip[] tempClips = anim.runtimeAnimatorController.animationClips;
            foreach (AnimationClip ac in tempClips) {
                if (ac.name == this.tutorialAnimName) {
                    tempHasTutorialAnimation = true;
                }
            }
            // Without a matching tutorial clip, main is called at once.
            if (tempHasTutorialAnimation) {
                anim.Play("Tutorial");

                yield return new WaitForSeconds(this.tutorialLength);
            }

            main();
        }

        virtual public void main() {
            game.timer.start();
            Debug.Log("Timer should have started.");
            // Hooks disable onto endMinigame, so invoking that event stops the shared timer.
            endMinigame += disable;
        }

        virtual public void disable() {
            game.timer.stopTimer();
        }

        virtual public void end() {
            Debug.Log("end() called from RMinigame base class");
            this.isRunning = false;
        }

        /// <summary>
        /// Sends the minigame name with game.numGamesPlayed as the loss payload, and only while the
        /// shared instance has tracking switched on.
        /// </summary>
        virtual protected void sendLossEvent() {
            if (MITEVIK.instance.isKochavaTracking) {
                Kochava.FireEvent("MINIGAME_LOSS", mgName + " > " + game.numGamesPlayed);
                Debug.Log("Kochava Loss Event Sent! " + mgName + " > " + game.numGamesPlayed);
            }
            else {
                Debug.Log("Kochava tracking is disabled");
            }
        }
    }
}
