/*
 * Runs a swipe minigame over a queue of profile cards: main sets the difficulty, fills the queue
 * with random picks from profiles and shows the first card, tweening it from profileStartPos to
 * currentProfileLoc. Each card holds a reference back here and calls swipedRight or swipedLeft; a
 * swipe matching the card's isHealthy flag scores a point, tweens the card off and shows the next,
 * while a wrong swipe or the timer running out ends the round as a loss. Emptying the queue ends
 * it as a win. While running, clickMenu slides a side panel in or out and shifts the card by
 * menuOffset.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MITEVIK
{
    public class Slendr : RMinigame
    {

        #region VARIABLES
        [Header("Debug")]
        public Text resolutionText;

        [Header("Set Up")]
        public GameObject canvas;
        public GameObject introElements;
        public RectTransform sidePanel;
        public SlendrProfile failProfile;
        public SlendrProfile succeedProfile;
        public Animator eggplantAnim;
        public TextMeshProUGUI scoreDisplay;
        public TextMeshProUGUI endText;

        //player score 
        public int _score;

        [Header("Game Logic")]
        /// <summary>
        /// The force required for a valid swipe. 
        /// </summary>
        public float swipeThreshold;
        /// <summary>
        /// Profile page currently on display 
        /// </summary>
        public SlendrProfile currentProfile;

        //how much points the player gains each time they get a profile right
        public int pointsPerProfile;

        /// <summary>
        /// Gate for swipes, menu clicks and the timeout; set in main and cleared by endSlendr.
        /// </summary>
        bool _isRunning;
        //previous profile displayed 
        SlendrProfile previousProfile;

        [Header("Master Profile List")]
        //list of profiles to be used 
        public SlendrProfile[] profiles;
        Queue<SlendrProfile> profileQueue = new Queue<SlendrProfile>();

        [Header("Locations")]
        public Transform currentProfileLoc;
        public Transform swipedRightLoc;
        public Transform swipedLeftLoc;
        //start and end positions 
        public Transform profileStartPos;
        /// <summary>
        /// Added to where new cards spawn and to where the card is tweened when the menu toggles;
        /// clickMenu sets it to (1.1, 0, 0) while the panel is open and to zero when closed.
        /// </summary>
        public Vector3 menuOffset;
        /// <summary>
        /// Fraction of screen width a swipe must cover; Start turns it into swipeThreshold.
        /// </summary>
        protected float percentageToTriggerSwipe = 0.15f;

        /// <summary>
        /// How many profile pages the game will generate 
        /// </summary>
        public int totalProfiles = 8;
        bool isClosed = true;
        /// <summary>
        /// Anchored position the side panel slides back to when the menu closes.
        /// </summary>
        Vector2 sidePanelClosePos = new Vector2(-320f, 0f);




        [Header("Timings")]
        public float sidePanelSpeed = 1f;
        public float profileDisplaySpeed = 0.6f;
        public float profileRemoveSpeed = 0.4f;
        #endregion


        #region METHODS
        protected override void Awake()
        {
            base.Awake();
            canvas.SetActive(false);
            isRunning = true;
        }


        // Use this for initialization
        void Start()
        {
            RectTransform timerRect = game.timer.gameObject.GetComponent<RectTransform>();
            // Moves the timer down to y -88 for this game; end puts it back at -20.
            timerRect.anchoredPosition = new Vector2(timerRect.anchoredPosition.x, -88);
            updateUI();

            if (resolutionText != null)
            {
                resolutionText.text = "width: " + Screen.width.ToString();
            }

            // On a 1080-pixel-wide screen this gives 162, which nextProfile passes to each card
            // truncated to an int.
            swipeThreshold = Screen.width * percentageToTriggerSwipe;

            Debug.Log("swipe threshold = " + swipeThreshold);
        }







        public override void begin()
        {
            // The intro elements are hidden and the game canvas shown before the base begin runs.
            introElements.SetActive(false);
            canvas.SetActive(true);
            base.begin();
        }

        public override void main()
        {
            base.main();
            // A timeout calls timeUp, which only acts while the round is running.
            game.timer.onTimeOut += timeUp;
            setDifficulty();
            initSlendr();
            _isRunning = true;

        }



        public override void disable()
        {
            base.disable();
        }

        public void onDisable()
        {
            disable();
        }

        public void onEnd()
        {
            end();
        }

        public override void end()
        {
            // Restores the timer position changed in Start before the base end runs.
            RectTransform timerRect = game.timer.gameObject.GetComponent<RectTransform>();
            timerRect.anchoredPosition = new Vector2(timerRect.anchoredPosition.x, -20);
            base.end();
        }
        void setDifficulty()
        {
            switch (game.difficulty)
            {
                // All three levels set the same values: an 11 second limit and six profiles.
                case Difficulty.EASY:
                    timeLimit = 11f;
                    totalProfiles = 6;

                    break;
                case Difficulty.MEDIUM:
                    timeLimit = 11f;
                    totalProfiles = 6;
                    break;
                case Difficulty.HARD:
                    timeLimit = 11f;
                    totalProfiles = 6;
                    break;
                default:
                    break;
            }

        }

        void timeUp()
        {
            if (_isRunning)
            {
                endText.text = "Not Fast Enough!";
                // The card on display when time runs out plays its fail reaction.
                currentProfile.OnFail();
                endSlendr(false);
            }
        }



        /// <summary>
        /// subscribed to an animation event to shock the eggplant at the right time 
        /// </summary>
        public void eggplantShockInit()
        {
            eggplantAnim.Play("Shocked");
        }


        /// <summary>
        /// adds the profiles to the queue 
        /// </summary>
        public void initSlendr()
        {
            generateProfileQueue();
            nextProfile();
        }

        void generateProfileQueue()
        {
            // Picks totalProfiles cards at random with replacement, so a profile may repeat; the
            // queue is not cleared here.
            for (int i = totalProfiles; i > 0; i--)
            {
                //Random
                profileQueue.Enqueue(profiles[Random.Range(0, profiles.Length)]);
            }
        }

        /// <summary>
        ///spawns a new profile at the end of the sequence 
        /// </summary>
        void nextProfile()
        {
            //the current profile becomes the previous profile 
            if (currentProfile != null)
            {
                previousProfile = currentProfile;
            }
            else { Destroy(currentProfile, 1); }

            // A remaining card spawns at the start position plus menuOffset, so one appearing
            // while the menu is open starts shifted, then tweens to currentProfileLoc.
            if (profileQueue.Count > 0)
            {
                //instantiate
                currentProfile = Instantiate(profileQueue.Dequeue(), profileStartPos.position + menuOffset, Quaternion.identity) as SlendrProfile;
                currentProfile.slendrManager = this;
                currentProfile.transform.SetParent(transform, false);
                // Each card gets the manager reference and the pixel swipe threshold it needs to
                // judge swipes, and is parented under this object.
                currentProfile.swipeThreshold = (int)swipeThreshold;

                //move onto the card above the game 
                LeanTween.move(currentProfile.gameObject, currentProfileLoc.position, profileDisplaySpeed).setEase(LeanTweenType.easeOutSine);
            }
            else
            {
                // An empty queue means every card was answered correctly, so the round is won and
                // currentProfile is set back to the last card shown.
                endSlendr(true);
                currentProfile = previousProfile;
            }


            // Shows, for example, 3/6 after three correct swipes out of six profiles.
            updateUI();
        }

        /// <summary>
        /// triggered when each the player successfully swipes right. 
        /// </summary>
        public void swipedRight()
        {
            if (_isRunning)
            {
                if (currentProfile.isHealthy)
                {
                    //move off the card 
                    SlendrProfile swipedProfile = currentProfile;
                    LeanTween.move(currentProfile.gameObject, swipedRightLoc.position, profileRemoveSpeed).setEase(LeanTweenType.easeOutSine).onComplete += () => destroyProfile(swipedProfile);

                    _score++;
                    // With six profiles, the sixth correct swipe empties the queue and this call
                    // ends the round as a win.
                    nextProfile();
                }
                else
                {
                    currentProfile.OnFail();
                    endText.text = "That's Not a Healthy Food!";
                    endSlendr(false);
                }
            }


        }
        /// <summary>
        /// called when the player swipes left 
        /// </summary>
        public void swipedLeft()
        {
            if (_isRunning)
            {
                // Left is correct only for cards that are not healthy; otherwise the steps mirror
                // swipedRight.
                if (!currentProfile.isHealthy)
                {
                    //move off the card 
                    SlendrProfile swipedProfile = currentProfile;
                    LeanTween.move(currentProfile.gameObject, swipedLeftLoc.position, profileRemoveSpeed).setEase(LeanTweenType.easeOutSine).onComplete += () => destroyProfile(swipedProfile);

                    _score++;
                    nextProfile();
                }
                else
                {
                    currentProfile.OnFail();
                    endText.text = "That Was a Healthy Food!";
                    endSlendr(false);
                }
            }

        }

        public void endSlendr(bool isSuccessful)
        {
            // Callers check _isRunning before calling; the score is added below, so six correct
            // cards with pointsPerProfile 10 add 60.
            if (isSuccessful)
            {
                previousProfile = currentProfile;
                anim.Play("Succeed");
                isWin = true;
            }
            else
            {
                previousProfile = currentProfile;
                anim.Play("Fail");
                isWin = false;
                sendLossEvent();
            }
            _isRunning = false;
            score += _score * pointsPerProfile;
        }



        public void clickMenu()
        {
            if (_isRunning)
            {

                if (isClosed)
                {
                    menuOffset = new Vector3(1.1f, 0f, 0f);
                    // Cancelling tweens on the panel first lets a quick second click reverse a
                    // slide still in progress.
                    LeanTween.cancel(sidePanel.gameObject);
                    LeanTween.move(sidePanel, Vector2.zero, sidePanelSpeed).setEase(LeanTweenType.easeOutExpo);
                    //move profile off screen 
                    LeanTween.move(currentProfile.gameObject, currentProfileLoc.position + menuOffset, 0.7f).setEase(LeanTweenType.easeOutExpo);

                    isClosed = false;

                }
                else
                {
                    menuOffset = new Vector3(0f, 0f, 0f);
                    LeanTween.cancel(sidePanel.gameObject);
                    LeanTween.move(sidePanel, sidePanelClosePos, sidePanelSpeed).setEase(LeanTweenType.easeOutExpo);

                    //move profile back on screen 
                    LeanTween.move(currentProfile.gameObject, currentProfileLoc.position + menuOffset, 0.7f).setEase(LeanTweenType.easeOutExpo);

                    isClosed = true;
                }
            }

        }

        void destroyProfile(SlendrProfile tProfile)
        {
            // Removes the card's whole GameObject once its exit tween finishes.
            Destroy(tProfile.gameObject);
        }

        //used for testing 
        public void resetGame()
        {
            // Destroys the displayed card and rebuilds the queue from scratch with the same
            // totalProfiles.
            Destroy(currentProfile.gameObject);
            _score = 0;
            updateUI();
            profileQueue.Clear();

            generateProfileQueue();
            nextProfile();
        }


        void updateUI()
        {
            scoreDisplay.text = _score.ToString() + "/" + totalProfiles.ToString();
        }
        #endregion
    }
}
