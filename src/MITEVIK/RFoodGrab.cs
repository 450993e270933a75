/*
 * Runs a food-sorting minigame. Start picks a random healthy food as the target and shows its
 * sprite at introLocation. main applies difficulty to the per-food score, spawns distractors and
 * then copies of the target under spawnParent, starts the monster controller and listens for the
 * timer's timeout. OnSort scores each sorted pawn and ends with success once no qualifying healthy
 * pawn is left. A timeout ends with failure. EndFoodGrab acts only on its first call, then plays
 * the end animation, zooms onto the goal and stops all dragging.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using LP;
using UnityEngine.UI;

namespace MITEVIK
{
    public class RFoodGrab : RMinigame
    {
        [Header("Game Variables")]
        public int scorePerFood;
        public int currentActiveFoods;
        public int healthyFoodToSpawn;
        public int unHealthyFoodToSpawn;

        [Header("Game Objects")]
        public Camera cam;

        public FoodGrabGoal goal1;
        public FoodGrabMonsterController monsterController;

        /// <summary>
        /// This is a separate flag from the base isRunning. EndFoodGrab clears it, so a later
        /// timeout or sort cannot end the game a second time.
        /// </summary>
        protected bool _isRunning = false;

        public FoodGrabPawn targetPawn;

        [Header("Food Lists")]
        public List<FoodGrabPawn> activeFoodList = new List<FoodGrabPawn>();

        public List<FoodGrabPawn> healthyFoods = new List<FoodGrabPawn>();
        public List<FoodGrabPawn> unhealthyFoods = new List<FoodGrabPawn>();

        [Header("Locations")]
        public Transform category1Master;

        public Transform spawnParent;
        public Transform introLocation;

        [Header("UI")]
        public TextMeshProUGUI tutorialMessage;

        public TextMeshProUGUI endMessage;
        public Text foodCountUI;

        protected override void Awake()
        {
            base.Awake();
        }

        public void Start()
        {
            selectTarget();
            spawnIntroTarget();
        }

        protected virtual void selectTarget()
        {
            // The int overload of Range excludes the upper bound, so every index is valid. An
            // empty healthyFoods list still makes the index access throw.
            int result = UnityEngine.Random.Range(0, healthyFoods.Count);
            targetPawn = healthyFoods[result];
        }

        protected virtual void spawnIntroTarget()
        {
            // Builds a plain UI Image showing the target's sprite. SetParent with false keeps
            // local values relative to introLocation, and raycastTarget is off so the image does
            // not catch pointer input.
            GameObject spawnedTarget = new GameObject("IntroFood");
            spawnedTarget.transform.SetParent(introLocation, false);

            Image targetImage = spawnedTarget.AddComponent<Image>();
            targetImage.overrideSprite = targetPawn.foodSprite.sprite;
            spawnedTarget.transform.localScale *= 1.75f;
            targetImage.raycastTarget = false;
        }

        protected virtual void spawnTargets()
        {
            // The distractors spawned first are children of spawnParent too and are left out. The
            // last spawn point is never picked, and Random.Range with int bounds excludes the upper
            // value, so with 5 spawn points indices 0 to 3 are used.
            int numberOfObjects = spawnParent.childCount - activeFoodList.Count - 1;

            for (int i = healthyFoodToSpawn; i > 0; i--)
            {
                // The same random scalar is applied to x, y and z, so each spawn is shifted
                // diagonally by up to 0.7 on every axis from the chosen spawn point.
                Vector3 spawnPos = spawnParent.GetChild(Random.Range(0, numberOfObjects)).position + Vector3.one * Random.Range(-0.7f, 0.7f);

                // Each copy is cloned from the chosen target prefab, so every spawned target is
                // the same food.
                FoodGrabPawn spawnedFood = Instantiate(targetPawn, spawnPos, Quaternion.identity) as FoodGrabPawn;

                enableFood(spawnedFood);
            }
        }

        protected virtual void spawnDistractors()
        {
            // The last child is excluded and the upper bound is exclusive. Because distractors
            // spawn first, spawnParent still holds only spawn points at this stage.
            int numberOfObjects = spawnParent.childCount - 1;

            for (int i = unHealthyFoodToSpawn; i > 0; i--)
            {
                int randomFood = Random.Range(0, unhealthyFoods.Count);

                Vector3 spawnPos = spawnParent.GetChild(Random.Range(0, numberOfObjects)).position + Vector3.one * Random.Range(-0.7f, 0.7f);

                // This picks the distractor prefab with its own fresh random index.
                FoodGrabPawn spawnedFood = Instantiate(unhealthyFoods[Random.Range(0, unhealthyFoods.Count)], spawnPos, Quaternion.identity) as FoodGrabPawn;

                enableFood(spawnedFood);
            }
        }

        /// <summary>
        /// Parenting the pawn under spawnParent is the reason spawnTargets subtracts
        /// activeFoodList.Count from the child count.
        /// </summary>
        protected void enableFood(FoodGrabPawn tPawn)
        {
            activeFoodList.Add(tPawn);
            tPawn.transform.SetParent(spawnParent);
            tPawn.controller.movePositionParent = spawnParent;
            tPawn.controller.enabled = true;
        }

        public override void main()
        {
            base.main();
            SetDifficulty();
            isRunning = true;
            _isRunning = true;
            currentActiveFoods = unHealthyFoodToSpawn + healthyFoodToSpawn;
            // Distractors must spawn before targets, because spawnTargets derives its spawn-point
            // range from the foods already parented under spawnParent.
            spawnDistractors();
            spawnTargets();
            monsterController.enabled = true;
            game.timer.onTimeOut += TimeUp;
        }

        /// <summary>
        /// Adds to the existing value rather than setting it. For example, a base of 100 gives 125
        /// on MEDIUM and 150 on HARD, while EASY leaves it unchanged.
        /// </summary>
        private void SetDifficulty()
        {
            switch(game.difficulty)
            {
                case Difficulty.EASY:
                    break;
                case Difficulty.MEDIUM: 
                    scorePerFood += 25;
                    break;
                case Difficulty.HARD:
                    scorePerFood += 50; 
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Enables the goal and its monster only after the intro. Raising the monster's sorting
        /// order to 4 draws it above lower layers.
        /// </summary>
        public void IntroEnd()
        {
            goal1.isEnabled = true;
            goal1.monster.isEnabled = true;
            monsterController.monsterSprite.sortingOrder = 4;
        }

        public void TimeUp()
        {
            EndFoodGrab(false);
        }

        public void EndFoodGrab(bool _isSuccess)
        {
            if (_isRunning)
            {
                if (_isSuccess)
                {
                    monsterController.OnSuccess();
                    isWin = true;
                    endMessage.text = "Good Food Choices!";
                    anim.Play("FoodGrabEnd");
                }
                else
                {
                    isWin = false;
                    endMessage.text = "Maybe Next Time!";
                    anim.Play("FoodGrabEndFail");
                    // Only the failure path reports a loss.
                    sendLossEvent();
                }
                CameraZoom();
                _isRunning = false;
                // Foods left on the field can no longer be dragged once the round is over.
                foreach (FoodGrabPawn tPawn in activeFoodList)
                {
                    tPawn.isDraggable = false;
                }
            }
        }

        public void CameraZoom()
        {
            // The camera's own z is kept so it stays in front of the scene. The orthographic size
            // of 3.5 frames the goal.
            cam.transform.position = new Vector3(goal1.transform.position.x, goal1.transform.position.y, cam.transform.position.z);
            cam.orthographicSize = 3.5f;
        }

        public void OnDisable()
        {
            disable();
        }

        public void OnSort(FoodGrabPawn tPawn)
        {
            activeFoodList.Remove(tPawn);
            // Every sorted pawn earns scorePerFood, whether it is healthy or not.
            score += scorePerFood;

            // The method returns as soon as a remaining pawn is healthy and has at least one
            // FoodEffect entry. A healthy pawn with an empty foodEffect list does not block the
            // win.
            foreach (FoodGrabPawn t in activeFoodList)
            {
                foreach (FoodEffect ft in t.foodEffect)
                {
                    if (t.isHealthy)
                    {
                        return;
                    }
                }
            }

            EndFoodGrab(true);
        }
    }
}
