/*
 * Runs a shake-to-win minigame driven by the phone's gyroscope. Each frame, Update turns user
 * acceleration and rotation rate into a damped shakeDelta that scales the item, and once it passes
 * shakeDeltaTarget, removeShakeable adds score, swaps the item sprite, grows the screen crack and
 * removes one random child of shakeableParent. After each removal a short timeout blocks further
 * removals. The game is won when the removal step finds shakeableParent down to
 * shakeableRemainingGoal children or fewer, and lost when the timer fires TimeUp; EndSaltShaker
 * then stops Update's work, turns the gyroscope off and plays the end animation.
 */
using TMPro;
using UnityEngine;

namespace MITEVIK
{
    public class SaltShaker : RMinigame
    {
        #region VARIABLES
        [Header("Game Variables")]
        public ShakerManager shakerManager;
        [Tooltip("Item to shake")]
        public Transform item;
        public Transform shakeableParent;
        /// <summary>
        /// Added to the base score once per removal in removeShakeable.
        /// </summary>
        public int scorePerShakeable;

        /// <summary>
        /// Seconds the item stays in its second state and ignores shaking after each removal; with
        /// 0.2, a removal at 10.0 s blocks removals until Time.time passes 10.2 s.
        /// </summary>
        public float shakeableTimeout = 0.2f;
        protected float nextShakeableTime;
        /// <summary>
        /// Salt remaining that will trigger a win 
        /// </summary>
        [Tooltip("Salt remaining that will trigger a win ")]
        public int shakeableRemainingGoal;

        /// <summary>
        /// Counts up by one per removal and selects the crack sprite in removeShakeable.
        /// </summary>
        protected int shakeableCounter;
        protected float yAccel;
        protected float zAccel;
        /// <summary>
        /// Scaled rotation rate from the previous frame; Update compares it with the current one to
        /// get rotDelta.
        /// </summary>
        protected float previousRotationX;
        protected float currentRotationX;
        /// <summary>
        /// For stopping infinite removals when the salt's glittering 
        /// </summary>
        protected bool isRemovable;

        [Tooltip("How much the item needs to shake before a falloff triggers")]
        [Header("Shake Behaviour")]
        public float shakeDeltaTarget = 0.6f;
        /// <summary>
        /// How much is the shaking is dampening 
        /// </summary>
        [Tooltip("How much is the shaking is dampening")]
        public float shakeDampening = 0.1f;
        /// <summary>
        /// For processing the acceleration numbers to be larger 
        /// </summary>
        [Tooltip("For processing the acceleration numbers to be larger")]
        public float accelMultiplier = 4f;
        /// <summary>
        /// Recomputed from scratch each frame in Update, so it keeps no memory of earlier shaking;
        /// it is both the Lerp factor for the item's size and the value tested against
        /// shakeDeltaTarget.
        /// </summary>
        protected float shakeDelta;
        public float rotationalDamper = 0.05f;
        //for reducing the number of tiny movements
        protected float _rotationalCutoff = 0.2f;
        protected bool _isRunning;

        [Header("Difficulty Variables")]
        public int mediumShakeableToSpawn;
        public int hardShakeableToSpawn;

        [Header("Pretzel Appearance")]
        public SpriteRenderer itemSprite;
        public SpriteRenderer crackSprite;
        public Vector3 itemSmallSize;
        public Vector3 itemLargeSize;
        public Sprite[] itemStates;
        public Sprite[] screenCracks;

        [Header("Game UI")]
        public TextMeshProUGUI endMessageUI;
        public Color successColor;
        public Color failureColor;
        public string succeedMessage;
        public string failMessage;

        public string itemHappyAnimation = "PretzelHappy";
        public string itemSadAnimation = "PretzelSad";
        [Header("Animation")]
        public Animator itemAnimator;
        /// <summary>
        /// Hashed once so EndSaltShaker can play the End state on the base animator by hash.
        /// </summary>
        protected int _endHash = Animator.StringToHash("End");

        #endregion
        #region METHODS
        protected override void Awake()
        {
            base.Awake();
        }

        public override void main()
        {
            Debug.Log("Salt Shaker Main");
            base.main();
            InitSaltShaker();
            // Subscribes TimeUp so a timer timeout ends the round as a loss through
            // EndSaltShaker(false).
            game.timer.onTimeOut += TimeUp;
        }
        public void SetupActions()
        {
            // Difficulty is applied before spawning so SpawnSalt uses the adjusted numberToSpawn.
            SetDifficulty();

            if (shakerManager != null)
            {
                shakerManager.SpawnSalt();
            }
            else
            {
                Debug.LogWarning("YOU NEED TO ASSIGN THE SALT MANAGER");
            }
            itemAnimator.Play(itemSadAnimation);

        }
        void InitSaltShaker()
        {
            // Zeroes the shake inputs so the first frame starts from rest, then enables the
            // gyroscope and opens both Update gates.
            yAccel = 0;
            zAccel = 0;
            shakeDelta = 0;
            //must be activated to use gyrocope
            Input.gyro.enabled = true;

            _isRunning = true;
            isRemovable = true;
        }
        void SetDifficulty()
        {
            switch (game.difficulty)
            {
                // EASY leaves numberToSpawn at whatever value the ShakerManager already holds.
                case Difficulty.EASY:
                    break;
                case Difficulty.MEDIUM:
                    shakerManager.numberToSpawn = mediumShakeableToSpawn;
                    break;
                case Difficulty.HARD:
                    shakerManager.numberToSpawn = hardShakeableToSpawn;
                    break;
                default:
                    break;
            }
        }
        void Update()
        {
            if (_isRunning)
            {
                //Magnitude of the accelleration in the y direction 
                yAccel = Input.gyro.userAcceleration.y * accelMultiplier;
                //magnitude of the accelleration in the z direction. 
                zAccel = Input.gyro.userAcceleration.z * accelMultiplier;

                // Only the X rotation rate is used, scaled by rotationalDamper (0.05 by default).
                currentRotationX = Input.gyro.rotationRateUnbiased.x * rotationalDamper;

                //actual distance moved along a rotation
                float rotDelta = Mathf.Abs(previousRotationX - currentRotationX);

                // Rotation only adds to the shake when the acceleration sum already passes the
                // cutoff, pushing it further from zero with the same sign; between -0.2 and 0.2 it
                // is ignored. Example with defaults: accelerations y 0.1 and z 0.05 give 0.4 + 0.2
                // = 0.6, a rotDelta of 0.1 makes 0.7, and damping by 0.1 leaves 0.07, far below
                // the 0.6 target; the sum must exceed 6 before damping for a removal to trigger.
                shakeDelta = yAccel + zAccel;
                if (shakeDelta > _rotationalCutoff)
                { shakeDelta += rotDelta; }
                else if (shakeDelta < -_rotationalCutoff)
                { shakeDelta -= rotDelta; }
                shakeDelta *= shakeDampening;


                Debug.Log("rotDelta = " + rotDelta);

                // While removals are blocked the item's scale is not updated and no shake can
                // count.
                if (!isRemovable)
                {
                    //allows for the glitter falloff animation to finish 
                    if (nextShakeableTime < Time.time)
                    {
                        isRemovable = true;
                        itemSprite.sprite = itemStates[0];
                    }
                }
                else
                {
                    //shrinks and expands the item 
                    item.localScale = Vector3.Lerp(itemSmallSize, itemLargeSize, shakeDelta);

                    if (shakeDelta > shakeDeltaTarget)
                    {
                        removeShakeable();
                    }
                }
                // Stored after use so the next frame's rotDelta measures the change between
                // consecutive frames.
                previousRotationX = currentRotationX;
            }
        }
        public void removeShakeable()
        {
            //allows the player to shake and reveal crack 
            isRemovable = false;
            // The counter is incremented before it is used as the crack index below.
            shakeableCounter++;
            nextShakeableTime = Time.time + shakeableTimeout;
            itemSprite.sprite = itemStates[1];

            score += scorePerShakeable;

            //trigger sand falloff 
            triggerShakeableAnimation();

            //add more cracks
            if (shakeableCounter < screenCracks.Length)
            {
                // While the counter is inside the array each removal shows the next crack and
                // multiplies the crack scale by 1.3; beyond it the last sprite stays and the scale
                // grows by 1.1 per removal. With three sprites, removals one and two show indexes
                // 1 and 2 at 1.3x and 1.69x, and removal three keeps index 2 at about 1.86x.
                crackSprite.sprite = screenCracks[shakeableCounter];
                crackSprite.transform.localScale = crackSprite.transform.localScale * 1.3f;
            }
            else
            {
                crackSprite.sprite = screenCracks[screenCracks.Length - 1];
                crackSprite.transform.localScale = crackSprite.transform.localScale * 1.1f;
            }

        }
        public void triggerShakeableAnimation()
        {
            if (shakeableParent.childCount > 0)
            {
                // The win check runs before a child is removed, so the count includes the child
                // about to go; with a goal of 2, the call that finds two children left ends the
                // game as a win.
                if (shakeableParent.childCount <= shakeableRemainingGoal)
                {
                    EndSaltShaker(true);
                }
                // Integer Random.Range excludes its upper bound, so the index always falls within
                // the children checked above.
                ShakePawn shakeable = shakeableParent.GetChild(Random.Range(0, shakeableParent.childCount)).GetComponent<ShakePawn>();

                shakeable.OnRemove();
            }

        }

        public void TimeUp()
        {
            EndSaltShaker(false);
        }

        public override void disable()
        {
            base.disable();
        }
        public void EndSaltShaker(bool _isSuccess)
        {
            // Clearing both gates stops all work in Update, and disabling the gyroscope undoes
            // InitSaltShaker.
            _isRunning = false;
            isRemovable = false;
            Input.gyro.enabled = false;
            shakeDelta = 0;

            if (_isSuccess)
            {
                endMessageUI.text = succeedMessage;
                endMessageUI.color = successColor;

                itemAnimator.enabled = true;
                itemAnimator.Play(itemHappyAnimation);
                isWin = true;
            }
            else
            {

                endMessageUI.text = failMessage;
                endMessageUI.color = failureColor;
                isWin = false;
                // Only the loss path sends an event; a win just sets isWin and plays the happy
                // animation.
                sendLossEvent();
            }

            //ENDING SCRIPT
            anim.Play(_endHash);
        }
        #endregion
    }
}
