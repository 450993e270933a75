/*
 * Runs the topping-removal minigame. main spawns numToppings random toppings on distinct spawn
 * points, links each one to this manager and to the container, and starts the calorie gauge. Each
 * RToppingPizza reports a removal through removeTopping, which lowers currentCalories, spends one
 * of toppingsLeft, adds the calories to score and checks for an ending. The game is won once
 * calories reach targetCalories and lost when the toppings run out first or the timer fires.
 * disable adds the bonusPoints earned from catches to score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MITEVIK
{public class RToppingRemoval : RMinigame
    {
        #region variables
        [Header("Game Variables")]
        public int numToppings = 15;
        public int targetCalories = 200;
        public int currentCalories = 500;
        public int toppingsLeft = 5;
        public GameObject toppingContainer;
        public Transform centerMarker;
        public int bonusPoints;
        public bool _isRunning;

        public Transform toppingMaster;
        public Transform initalToppingSpawnLoc;

        [Header("UI")]
        public TargetValueGauge calorieGauge;
        public int gaugeWidth;
        public int gaugeHeight;
        public RToppingUICounter toppingUI;
        

        public List<GameObject> toppingPrefabs;

        private List<SpriteRenderer> toppingSprites;

        /// <summary>
        /// Starting calorie total, captured in main and passed with every gauge change.
        /// </summary>
        private float totalCalories;

        [Header("Animation")]
        public Animator pizzaAnimator;
        public Transform locationTransforms;

        #endregion

        protected override void Awake()
        {
            base.Awake();
        }

        // Use this for initialization
        public override void main()
        {
            base.main();
            game.timer.onTimeOut += OnTimeOut;
            SetDifficulty();
            isRunning = true;
            generateRandomToppings();
            // Snapshot taken before any removal, so later gauge updates can refer to the full
            // starting amount.
            totalCalories = currentCalories;
            calorieGauge.SetTarget(targetCalories, totalCalories);

            // Set last, so toppings cannot be dragged until spawning and gauge setup are done.
            _isRunning = true;
        }

        public void OnDisable()
        {
            disable();
        }

        /// <summary>
        /// Clearing _isRunning first stops further drags, as well as the end checks in
        /// removeTopping.
        /// </summary>
        public override void disable()
        {
            _isRunning = false;
            // The bonus is added here only, once for every ending, time-outs included.
            score += bonusPoints;
            base.disable();
        }

        public void SetDifficulty()
        {
        }

        public void OnTriggerPizzaShock()
        {
            pizzaAnimator.Play("Shock");
        }
        #region UI Methods

        public void updateUI()
        {
            toppingUI.OnRemoveToppingUI();
        }
        #endregion
        public void checkForGameOver()
        {
            // Win is checked before the topping count, so a last removal that reaches the target
            // is a win. Example: 260 calories left, target 200; a 70-calorie topping leaves 190
            // and wins even with toppingsLeft at 0.
            if (currentCalories <= targetCalories)
            {
                isWin = true;
                anim.Play("Succeed");
                pizzaAnimator.Play("Victory");
            }
            else if (toppingsLeft <= 0)
            {
                isWin = false;
                anim.Play("Fail");
                pizzaAnimator.Play("Explode");
                sendLossEvent();
            }
        }
        /// <summary>
        /// Always a loss, whatever calories remain.
        /// </summary>
        public void OnTimeOut()
        {
            isWin = false;
            anim.Play("TimeOut");
            pizzaAnimator.Play("Explode");
            sendLossEvent();
        }
        public void removeTopping(RToppingPizza tTopping)
        {
            // Calories are truncated to int for the count and the score, while the gauge gets the
            // float value.
            currentCalories -= (int)tTopping.calories;
            toppingsLeft--;
            score += (int)tTopping.calories;
            calorieGauge.ChangeGaugeNormalization(tTopping.calories, totalCalories);

            // Toppings worth 50 calories or more play the positive reaction.
            if (tTopping.calories >= 50)
            {
                pizzaAnimator.Play("PositiveFeedback");
            }

            else
            {
                pizzaAnimator.Play("NegativeFeeback");
            }

            // After disable, removals still change calories and score but no longer end the game
            // or touch the counter UI.
            if (_isRunning)
            {
                checkForGameOver();
                // Runs after toppingsLeft was decremented, because the counter uses the new value
                // as the index of the icon to remove.
                updateUI();
            }
        }

        public void endToppingRemoval()
        {
            isRunning = false;
        }

        #region methods for spawning toppings initially
        private void setSortingOrder()
        {
            // Gives sprite i the sorting order i + 1, so toppings later in the list draw above
            // earlier ones.
            for (int i = toppingSprites.Count - 1; i >= 0; i--)
            {
                toppingSprites[i].sortingOrder = i + 1;
            }
        }

        private void generateRandomToppings()
        {
            toppingSprites = new List<SpriteRenderer>();
            List<Transform> availableSpawnSpots = new List<Transform>();

            for (int i = locationTransforms.childCount - 1; i >= 0; i--)
            {
                availableSpawnSpots.Add(locationTransforms.GetChild(i).transform);
            }

            // Each loop pass spawns one topping on a spot that is then taken out of the pool.
            for (int i = numToppings - 1; i >= 0; i--)
            {
                // Random.Range with ints excludes the upper bound, so any remaining spot can be
                // picked. locationTransforms needs at least numToppings children, because each
                // spot is used once.
                Transform seletedSpawnLoc = availableSpawnSpots[UnityEngine.Random.Range(0, availableSpawnSpots.Count)];

                GameObject newTopping = (GameObject)Instantiate(toppingPrefabs[UnityEngine.Random.Range(0, toppingPrefabs.Count)], seletedSpawnLoc.position, Quaternion.identity);

                newTopping.transform.SetParent(toppingMaster, true);
                newTopping.SetActive(true);

                RToppingPizza toppingComponent = newTopping.GetComponent<RToppingPizza>();
                toppingComponent.toppingRemovalManager = this;
                toppingComponent.container = toppingContainer;
                toppingSprites.Add(newTopping.GetComponent<SpriteRenderer>());
                // Advances the shared touch counter once for each spawned topping.
                RToppingPizza.sortIndex++;

                availableSpawnSpots.Remove(seletedSpawnLoc);
            }
        }

        public void OnSpawnTopping()
        {
            // Always spawns prefab index 4, so toppingPrefabs needs at least five entries; the new
            // topping is linked to this manager and the container as the random ones are.
            GameObject newTopping = (GameObject)Instantiate(toppingPrefabs[4], initalToppingSpawnLoc.position, Quaternion.identity);
            newTopping.transform.SetParent(toppingMaster, true);

            RToppingPizza toppingComponent = newTopping.GetComponent<RToppingPizza>();
            toppingComponent.toppingRemovalManager = this;
            toppingComponent.container = toppingContainer;
            RToppingPizza.sortIndex++;
        }
        #endregion
    }
}
