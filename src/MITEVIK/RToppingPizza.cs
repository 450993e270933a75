/*
 * A pizza topping the player drags. While the RToppingRemoval manager is running, dragging moves
 * the topping under the pointer. Releasing it off the container counts once as a removal: the
 * manager subtracts its calories, gravity takes over and the topping becomes catchable. Grabbing
 * it again freezes it and pays bonusAmt while currentJuggle is below maxJuggle. After that, the
 * topping is disabled on the next release or when it enters a trigger.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace MITEVIK
{
    public class RToppingPizza : RDraggableTopping
    {
        public RToppingRemoval toppingRemovalManager;
        public float calories;
        public bool isCalorieEnabled = true;
        public bool isCatchable;
        public GameObject coinBonusDisplay;
        public Rigidbody2D rb;
        public SpriteRenderer toppingSprite;

        [Header("Bonus")]
        public int bonusAmt;
        public int maxJuggle;
        public Vector3 bonusDisplayOffset;

        protected int currentJuggle;

        [Header("Animation")]
        public Animator animator;

        /// <summary>
        /// Shared by every topping. Each touch raises it and assigns it, so the last topping
        /// touched draws in front.
        /// </summary>
        public static int sortIndex = 1;

        public override void OnDrag(PointerEventData eventData)
        {
            if (toppingRemovalManager._isRunning)
            {
                if (isDraggable)
                {
                    // The screen point is converted to world space and z is forced to 0, keeping
                    // the topping in the 2D plane.
                    Vector3 newPos = Camera.main.ScreenToWorldPoint(eventData.position);
                    newPos = new Vector3(newPos.x, newPos.y, 0);
                    transform.position = newPos;
                }

                if (isCatchable)
                {
                    // Kinematic stops gravity from pulling the caught topping while it is held.
                    rb.isKinematic = true;

                    if (currentJuggle < maxJuggle)
                    {
                        // The display spawns bonusDisplayOffset from the topping, which stays put.
                        Instantiate(coinBonusDisplay, transform.position + bonusDisplayOffset, Quaternion.identity);
                        toppingRemovalManager.bonusPoints += bonusAmt;
                        currentJuggle++;
                    }
                    // Cleared whether or not a bonus was paid, so each catchable phase pays at
                    // most one bonus.
                    isCatchable = false;
                }
            }
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            // First release off the container. Calories count only once, because isCalorieEnabled
            // is turned off here.
            if (!isOnContainer && isCalorieEnabled)
            {
                toppingRemovalManager.removeTopping(this);
                rb.isKinematic = false;
                isCalorieEnabled = false;
                isCatchable = true;
            }
            else if (!isCalorieEnabled && !isCatchable)
            {
                // Reached on the release after a catch, when both flags are false.
                disableTopping();
            }
        }

        public override void OnInitializePotentialDrag(PointerEventData eventData)
        {
            // Pre-increment gives this topping a value above every sorting order handed out so
            // far.
            toppingSprite.sortingOrder = ++sortIndex;
        }

        public override void OnTriggerEnter2D(Collider2D other)
        {
            base.OnTriggerEnter2D(other);
            // Once its calories have been counted, entering any trigger, the container included,
            // disables the topping.
            if (!isCalorieEnabled)
            {
                disableTopping();
            }
        }

        public void disableTopping()
        {
            isDraggable = false;
            // With the collider off and the body dynamic, the topping falls without colliding or
            // triggering again.
            Collider2D boxCollider = GetComponent<Collider2D>();
            boxCollider.enabled = false;
            rb.isKinematic = false;
        }
    }
}
