/*
 * A treadmill minigame. The player object drifts back at treadmillSpeed units per second, and
 * every tap or click pushes it forward by playerRunSpeed, a push that playerFriction shrinks each
 * frame. Update runs input and the simulation only while _isRunning. Leaving the band from
 * leftLimit to rightLimit ends the game as a loss, and the timer running out ends it as a win
 * worth pointsForCompleting. EndTreadMill sets the result once, then always stops the treadmill
 * animation and the loop.
 */
using UnityEngine.UI;
using UnityEngine;

namespace MITEVIK
{
    public class Treadmill : RMinigame
    {
        #region Variables
        [Header("UI")]
        public Text endMessage;
        public Text endMessageFg;

        [Header("Player Variables")]
        public Transform player;
        /// <summary>
        /// Per-frame x step added to the player; PlayerRun raises it and playerFriction scales it
        /// every frame.
        /// </summary>
        protected float playerVelocity;
        public Animator playerAnimator;

        [Header("Gameplay Variables")]
        public Camera cam;
        public int pointsForCompleting;

        public float leftLimit = -1f;
        public float rightLimit = 3f;

        public float playerRunSpeed;
        public float playerRunSpeedMedium;
        public float playerRunSpeedHard;
        public float playerFriction;
        public float treadmillSpeed;
        public float treadmillSpeedMedium;
        public float treadmillSpeedHard;

        public float timeLimitHard;

        public float gameSpeed;

        protected bool _isRunning;
        protected bool isPressed;

        [Header("Animation")]
        public Animator brocAnimator;
        public Animator treadmillAnimator;

        #endregion

        protected override void Awake()
        {
            base.Awake();
        }

        // Functions
        public void InitTreadmill()
        {

        }

        // Use this for initialization
        public override void main()
        {
            base.main();
            SetDifficulty();
            _isRunning = true;
            game.timer.onTimeOut += TimeUp;
            brocAnimator.Play("Shocked");
            treadmillAnimator.Play("TreadmillOn");
        }

        /// <summary>
        /// EASY keeps the Inspector values, MEDIUM swaps in the medium speeds, and HARD also
        /// replaces the timer's limit.
        /// </summary>
        public void SetDifficulty()
        {
            switch (game.difficulty)
            {
                case Difficulty.EASY:
                    break;
                case Difficulty.MEDIUM:
                    playerRunSpeed = playerRunSpeedMedium;
                    treadmillSpeed = treadmillSpeedMedium;
                    break;
                case Difficulty.HARD:
                    playerRunSpeed = playerRunSpeedHard;
                    game.timer.timeLimit = timeLimitHard;
                    treadmillSpeed = treadmillSpeedHard;
                    break;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Input runs before the simulation, so a tap moves the player in the same frame.
            if (_isRunning)
            {
                HandleTouchInput();
                HandleMouseInput();
                SimulateTreadmill();
            }
        }

        private void SimulateTreadmill()
        {
            Vector3 moveDir = player.transform.localPosition;
            // The run velocity is applied per frame without Time.deltaTime, while the belt drift
            // below is scaled by it.
            moveDir.x += playerVelocity;
            // Example: velocity 0.2 and friction 0.9 move the player 0.2, then 0.18, then 0.162
            // over the next frames.
            playerVelocity *= playerFriction; // player friction
            // At treadmillSpeed 2 and 60 frames per second, this pulls the player back about 0.033
            // each frame.
            moveDir.x -= treadmillSpeed * Time.deltaTime; // player moves backwards when not running
            player.transform.localPosition = moveDir;

            // Checked after the move, so the position passed on tells which edge was crossed.
            if (player.transform.localPosition.x < leftLimit || player.transform.localPosition.x > rightLimit)
            {
                EndTreadMill(false, moveDir.x);
            }
        }

        public void PlayerRun()
        {
            playerVelocity += playerRunSpeed;
        }
        private void HandleTouchInput()
        {
            // Several touches beginning in the same frame set one flag, so they count as a single
            // run.
            foreach (Touch myTouch in Input.touches)
            {
                if (myTouch.phase == TouchPhase.Began)
                {
                    isPressed = true;
                }
            }

            // detect if a touch began
            if (isPressed)
            {
                PlayerRun();
                // Only a Began phase sets the flag, and it is reset here, so a held touch runs
                // once.
                isPressed = false;
            }
        }

        private void HandleMouseInput()
        {
            // On touch devices a tap also presses Fire1; HandleTouchInput has already run it.
            if (Input.touchCount == 0 && Input.GetButtonDown("Fire1"))
            {
                PlayerRun();
            }
        }

        public void TimeUp()
        {
            // Position 0 is passed on time-out and only feeds the animator's direction value.
            EndTreadMill(true, 0);
        }

        public void EndTreadMill(bool _isSuccessful, float currentPos)
        {
            // The direction value is set on every call, even after the game has ended.
            if (playerAnimator != null)
            {
                playerAnimator.SetFloat("direction", currentPos);
            }

            // Only the first call while running sets the message, the result and the score; a
            // later call, such as a time-out after a fall, only repeats the animator calls.
            if (_isRunning)
            {
                if (!_isSuccessful)
                {
                    // A positive x means the player left past the right side, and zero or less
                    // means the left side. Example: with rightLimit 3, a position of 3.1 shows
                    // "Not So Fast!".
                    if (currentPos > 0)
                    {
                        endMessage.text = "Not So Fast!";
                        endMessageFg.text = "Not So Fast!";
                    }
                    else
                    {
                        endMessage.text = "Run Faster!";
                        endMessageFg.text = "Run Faster!";
                    }
                    anim.Play("Failure");
                    isWin = false;
                    sendLossEvent();
                }
                else
                {
                    endMessage.text = "Good Hustle!";
                    endMessageFg.text = "Good Hustle!";
                    playerAnimator.Play("BroccoliVictoryIntro");
                    anim.Play("Victory");
                    isWin = true;
                    score += pointsForCompleting;
                }

            }
            treadmillAnimator.Play("TreadmillOff");
            _isRunning = false;
        }
    }
}
