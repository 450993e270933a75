/*
 * Runs a minigame of dragging toppings away. setup spawns toppings at children of spawnPosParent,
 * and main listens for the timer, initializes the UI with removalGoal and makes the toppings
 * draggable. removeItem scores each removal: it adds normal points until the count exceeds
 * removalGoal, then switches to a bonus stage that builds up bonusPoints and wins once
 * initSpawnAmt items are removed. A timeout wins only if the goal was reached. endGame stops
 * dragging and adds the bonus to the score only on a win.
 */
using System.Collections.Generic;
using UnityEngine;
using LP;

namespace MITEVIK
{
    public class RHotChocolate : RMinigame
    {
        [Header("Hot Chocolate")]
        public Camera cam;
        public bool isBonusStage = false;
        [Header("Game Variables")]
        public int initSpawnAmt;
        public int removalGoal;
        public int currentRemovedAmt;
        public Transform itemParent;
        public Transform spawnPosParent;
        public GameObject[] gameItems;
        public GameObject container;
        [Header("Scoring")]
        public int pointsPerItem;
        public int bonusPointPerItem;
        [Header("UI")]
        public RHotChocolateUI uiManager;
        [Header("Events")]
        public UnityEngine.Events.UnityEvent onItemRemoved;
        public UnityEngine.Events.UnityEvent onWin;
        public UnityEngine.Events.UnityEvent onLose;

        protected bool _isRunning = false;
        protected int bonusPoints = 0;
        public float spawnRadius = 3f;
        protected List<RToppingHotChocolate> toppings = new List<RToppingHotChocolate>();

        protected override void Awake()
        {
            base.Awake();
        }

        public virtual void setup()
        {
            // Uses children initSpawnAmt down to 1, so child 0 is never used. For example, an
            // initSpawnAmt of 3 spawns at children 3, 2 and 1, which needs at least 4 children.
            for (int i = initSpawnAmt; i > 0; i--)
            {
                spawnItem(spawnPosParent.GetChild(i));
            }
        }

        public override void main()
        {
            base.main();
            this.game.timer.onTimeOut += onTimeOut;
            uiManager.initialize(removalGoal);

            for (int i = toppings.Count - 1; i >= 0; i--)
            {
                toppings[i].isDraggable = true;
            }
        }

        public void onTimeOut()
        {
            Debug.Log("Time up!");

            if(currentRemovedAmt >= removalGoal)
            {
                endGame(true);
            }
            else
            {
                endGame(false);
            }
        }

        public override void disable()
        {
            // The running flag is cleared before the base disable runs, and then every topping is
            // made undraggable.
            _isRunning = false;
            base.disable();

            for (int i = toppings.Count - 1; i >= 0; i--)
            {
                toppings[i].isDraggable = false;
            }
        }

        public void removeItem()
        {
            // Example with removalGoal 5 and pointsPerItem 10: removals 1 to 6 each add 10, and
            // the sixth turns on the bonus stage because 6 > 5. From the seventh removal on, only
            // bonusPoints grow.
            if (isBonusStage)
            {
                bonusPoints += bonusPointPerItem;
                currentRemovedAmt++;
                if (currentRemovedAmt >= initSpawnAmt)
                {
                    endGame(true);
                }
            }
            else
            {
                currentRemovedAmt++;
                score += pointsPerItem;

                if (currentRemovedAmt > removalGoal)
                {
                    isBonusStage = true;
                }
            }

            if (onItemRemoved != null)
            {
                onItemRemoved.Invoke();
            }
        }

        public virtual void spawnItem(Transform _spawnPos)
        {
            // Always spawns the first entry of gameItems, and passes this minigame to the new
            // topping.
            GameObject spawnedItem = Instantiate(gameItems[0], _spawnPos.position, _spawnPos.rotation) as GameObject;
            RToppingHotChocolate item = spawnedItem.GetComponent<RToppingHotChocolate>();
            item.initialize(this);

            toppings.Add(item);
        }


        public void endGame(bool _isWin)
        {
            disable();

            if (_isWin)
            {
                isWin = true;
                // Bonus points reach the score only when the game is won.
                score += bonusPoints;

                if(onWin != null)
                {
                    onWin.Invoke();
                }
            }
            else if( onLose != null)
            {
                isWin = false;
                onLose.Invoke();
                sendLossEvent();
            }
        }
    }
}
