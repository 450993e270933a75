/*
 * Runs a catching minigame: main applies the difficulty, builds a queue of random food prefabs and
 * spawns one at a random child of spawnPositions every spawnRate seconds until the queue is empty.
 * Each spawned SkyDiversFood gets this object as its gameManager and reports back through
 * successfulCatch or endSkyDivers. The round is won when the catch count equals totalFoodsToSpawn
 * and lost on the first bad landing; endSkyDivers acts only once, since it clears _isRunning.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace MITEVIK
{
    public class SkyDivers : RMinigame
    {
        #region VARIABLES
        [Header("Game Variables")]
        //how often are the foods spawned
        public float spawnRate = 3f;
        //how many food items will be spawned
        public int totalFoodsToSpawn;
        public SkyDiversInputHandler inputHandler;
        public RCameraShake camShake;

        //List of foods to spawn 
        public List<SkyDiversFood> spawnableFood = new List<SkyDiversFood>();
        //shuffled list of food to be spawned 
        public Queue<SkyDiversFood> spawnItems = new Queue<SkyDiversFood>();
        //list of points where the food can spawn
        List<Transform> spawnPos = new List<Transform>();
        /// <summary>
        /// Catches this round; multiplied by 50 into the base score when the round ends.
        /// </summary>
        public int _score;

        public bool _isRunning;

        [Header("UI")]
        //fail tip ui
        public TextMeshProUGUI endTip;

        [Header("Spawn Info")]
        //parent object containing all the transforms for placements 
        public GameObject spawnPositions;
        SkyDiversFood currentFoodItem;
        public Transform endPosR;
        public Transform endPosL;
        public Transform endPosC;

        #endregion
        #region METHODS
        protected override void Awake()
        {
            base.Awake();
            isRunning = true;
            _score = 0;
            inputHandler.enabled = false;
        }

        public override void main()
        {
            base.main();

            _isRunning = true;
            inputHandler.enabled = true;
            SetDifficulty();
            generateSpawnList();
            // The first spawn comes after half a second; spawnRate is read here, so changing it
            // later does not change the interval.
            InvokeRepeating("spawnFood", .5f, spawnRate);
        }
        public override void disable()
        {
            base.disable();
        }
        public void OnDisable()
        {
            disable();
        }

        public  virtual void SetDifficulty()
        {
            switch (game.difficulty)
            {
                case Difficulty.EASY:
                    // EASY keeps the timer's existing limit; the other levels set a longer one
                    // along with a larger food count.
                    totalFoodsToSpawn = 3;
                    break;
                case Difficulty.MEDIUM:
                    totalFoodsToSpawn = 4;
                    game.timer.timeLimit = 12.3f;
                    break;
                case Difficulty.HARD:
                    totalFoodsToSpawn = 5;
                    game.timer.timeLimit = 14.6f;
                    break;
                default:
                    break;
            }
        }

        void generateSpawnList()
        {
            //clear spawnpoints 
            if (spawnPos != null && spawnPos.Count > 0)
            {
                spawnPos.Clear();
            }

            //add the spawn points 
            foreach (Transform item in spawnPositions.transform)
            {
                spawnPos.Add(item);
            }

            //clear food spawn list
            if (spawnItems != null && spawnItems.Count > 0)
            {
                spawnItems.Clear();
            }

            //add random food in the list 
            for (int i = totalFoodsToSpawn; i > 0; i--)
            {
                // Prefabs are drawn with replacement, so the same food can appear several times;
                // the queue length equals totalFoodsToSpawn.
                int index = Random.Range(0, spawnableFood.Count);
                spawnItems.Enqueue(spawnableFood[index]);
            }
        }
        /// <summary>
        /// uses the lists above to spawn food at random positions 
        /// </summary>
        public void spawnFood()
        {

            if (spawnItems.Count > 0)
            {
                //pick a random spawn position
                Transform newPos = spawnPos[Random.Range(0, spawnPos.Count)];

                //spawn a food item
                currentFoodItem = Instantiate(spawnItems.Dequeue(), newPos.position, Quaternion.identity) as SkyDiversFood;
                // The food keeps its world position but becomes a child of the minigame object.
                currentFoodItem.transform.SetParent(transform);

                currentFoodItem.gameManager = this;

            }
            else
            {
                // An empty queue stops the repeating call, so this branch runs once per
                // InvokeRepeating.
                CancelInvoke("spawnFood");
            }
        }

        public void successfulCatch()
        {
            // Catches only count while both flags are set; the equality test below still runs, so
            // the round ends on the exact catch that reaches the total.
            if(isRunning && _isRunning)
            {
                _score++;
            }
            
            if (_score == totalFoodsToSpawn)
            {
                endSkyDivers(true, null);
            }
        }

        //sets the text of the tip to be the item the player has failed to catch 
        void DisplayFailTip(SkyDiversFood tFood)
        {
            if(_isRunning)
            {
                if (tFood.foodTypes.Length > 1)
                {
                    // Only the first two food types are shown; types A and B give the text "A and
                    // a B".
                    endTip.text = tFood.foodTypes[0].ToString() + " and a " + tFood.foodTypes[1].ToString();
                }
                else
                {
                    endTip.text = tFood.foodTypes[0].ToString();
                }
            }


        }
        public void endSkyDivers(bool _isWin, SkyDiversFood tFood)
        {
            if(_isRunning)
            {
                if (_isWin)
                {
                    isWin = true;
                    CancelInvoke("spawnFood");
                    anim.Play("Success");

                }
                else
                {
                    isWin = false;
                    CancelInvoke("spawnFood");
                    DisplayFailTip(tFood);

                    camShake.StartCoroutine("Shakey");
                    anim.Play("Fail");
                    sendLossEvent();
                }
                inputHandler.enabled = false;

                _isRunning = false;
                // Applied once because of the _isRunning guard; three catches add 150.
                score += _score * 50;
            }
            
        }
        #endregion
    }

}
