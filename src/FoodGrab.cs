/*
 * Runs one round of a sorting minigame. Start picks two different food effects, fills up to three
 * sample pawns per effect from masterFoodList, shows them in the intro displays and pools them
 * into masterSpawnList. InitFoodGrab must follow Start, because it spawns wandering copies from
 * that pool and starts the timer. Each correct drop at a goal decrements currentActiveFoods and
 * calls OnSort, which ends the round as a success at zero. A wrong drop or the timer's timeout
 * ends it as a failure.
 */
using UnityEngine;
using System.Collections.Generic;
using MITEVIK;
using UnityEngine.UI;
using TMPro;

//Food Grab Game Manager
public class FoodGrab : RMinigame {

	[Header("Game Variables")]
	public int scorePerFood;
	public int totalFoodsToSpawn;
	public int totalFoodsToSpawnMedium;
	public int totalFoodsToSpawnHard;
	/// <summary>
	/// Remaining foods to sort. Start sets it from totalFoodsToSpawn after the difficulty is
	/// applied, and FoodGrabGoal decrements it.
	/// </summary>
	public int currentActiveFoods;

	FoodEffect category1;
	FoodEffect category2;

	[Header("Game Objects")]
	public FoodGrabGoal goal1;
	public FoodGrabGoal goal2;

	[Header("Locations")]
	public Transform category1Master;
	public Transform category2Master;
	public Transform spawnParent;

	[Header("UI")]
	public Text foodCountUI;
	public Text endMessage; 
	public TextMesh category1Text;
	public TextMesh category2Text;

	[Header("Animation")]
	public Animator animator;

	[Header("Food Lists")]
	public List<FoodGrabPawn> masterFoodList = new List<FoodGrabPawn>();
	public List<FoodGrabPawn> category1List = new List<FoodGrabPawn>();
	public List<FoodGrabPawn> category2List = new List<FoodGrabPawn>();
	public List<FoodGrabPawn> masterSpawnList = new List<FoodGrabPawn>();
	
	protected override void Awake(){
		base.Awake();
		// Subscribed here, so running out of time always routes through EndFoodGrab(false).
		timer.onTimeOut += TimeUp;
	}

	// Use this for initialization
	void Start () {
		isRunning = true;
		SetDifficulty(game.totalGamesPlayed);

		//Set Current Foods
		currentActiveFoods = totalFoodsToSpawn;

		DetermineComparison();
		GenerateCategoryLists();
		SpawnIntroFoods();
		GenerateMasterSpawnList();
	}

	void InitFoodGrab(){
		SpawnGameFood();
		StartCoroutine(timer.startTimer ());
	}

	/// <summary>
	/// The checks run in order, so the later one wins. For example, 7 games played gives the medium
	/// count, and 12 matches both checks and ends with the hard count.
	/// </summary>
	void SetDifficulty(int tGamesPlayed){
		if(tGamesPlayed > 5){
			totalFoodsToSpawn = totalFoodsToSpawnMedium;
		}

		if(tGamesPlayed > 10){
			totalFoodsToSpawn = totalFoodsToSpawnHard;
		}


	}

	void DetermineComparison(){
		int maxFoodTypes = System.Enum.GetNames(typeof(FoodEffect)).Length;
		int cat1 = Random.Range(0, maxFoodTypes);
		int cat2 = Random.Range(0, maxFoodTypes);

		// Re-rolls until the two effects differ. FoodEffect therefore needs at least two values,
		// or this loop never exits.
		while (cat1 == cat2) {
			cat2 = Random.Range(0, maxFoodTypes);
		}

		category1 = (FoodEffect)cat1;
		category2 = (FoodEffect)cat2;

		goal1.targetEffect = category1;
		goal2.targetEffect = category2;

	}

	/// <summary>
	/// Category 1 takes the first three matching pawns. Category 2 also stops at three, and
	/// CompareNames drops any pawn whose name is already in category 1, so no food is shown under
	/// both headings.
	/// </summary>
	public void GenerateCategoryLists(){
		foreach (FoodGrabPawn tFood in masterFoodList) {
			foreach (FoodEffect tFoodEffect in tFood.foodEffect) {
				//Check Against First Category
				if(tFoodEffect == category1 && tFoodEffect != category2 && category1List.Count < 3){
					category1List.Add(tFood);
				}
			}
		}

		//Check Against Second Category
		foreach (FoodGrabPawn tFood in masterFoodList) {
			foreach (FoodEffect tFoodEffect in tFood.foodEffect) {
				if(tFoodEffect == category2 && tFoodEffect != category1 && category2List.Count < 3){
					CompareNames(tFood);
				}
			}
		}
	}

	void CompareNames(FoodGrabPawn tPawn){
		bool isCategory = false;
		for (int i = category1List.Count - 1; i >= 0; i--) {
			if(tPawn.name == category1List[i].name){
				isCategory = true;
			}
		}

		if(!isCategory){
			category2List.Add(tPawn);
		}
	}

	void SpawnIntroFoods(){
		FoodGrabPawn tFood;
		for (int i = category1List.Count - 1; i >= 0; i--) {
			// The i-th sample goes to the i-th child of the display parent, so each display needs
			// at least as many children as its list has entries (up to three).
			tFood = Instantiate(category1List[i], category1Master.GetChild(i).position, Quaternion.identity) as FoodGrabPawn;
			tFood.transform.SetParent(category1Master);
			category1Text.text = category1.ToString();
		}

		for (int i = category2List.Count - 1; i >= 0; i--) {
			tFood = Instantiate(category2List[i], category2Master.GetChild(i).position, Quaternion.identity) as FoodGrabPawn;
			tFood.transform.SetParent(category2Master);
			category2Text.text = category2.ToString();
		}
	}

	void GenerateMasterSpawnList(){
		for (int i = category1List.Count - 1; i >= 0; i--) {
			masterSpawnList.Add(category1List[i]);
		}
		for (int i = category2List.Count - 1; i >= 0; i--) {
			masterSpawnList.Add(category2List[i]);
		}
	}

	void SpawnGameFood(){
		FoodGrabPawn tFood;
		int tParentCount = spawnParent.childCount;

		if(totalFoodsToSpawn > 0){
			for (int i = totalFoodsToSpawn; i > 0; i--) {
				// The offset is one random value added equally to x, y and z. For example, 0.3
				// moves the point by (0.3, 0.3, 0.3).
				Vector3 tSpawnLocation = spawnParent.GetChild((Random.Range(0,tParentCount))).position + (Vector3.one * (Random.Range (-0.7f, 0.7f)));
				tFood = Instantiate(masterSpawnList[(Random.Range(0, masterSpawnList.Count))], tSpawnLocation, Quaternion.identity) as FoodGrabPawn;
				tFood.transform.SetParent(spawnParent);
				// The parent is assigned before enabling, so the controller's OnEnable finds it
				// and starts wandering at once.
				tFood.controller.movePositionParent = spawnParent;
				tFood.controller.enabled = true;
			}
		}
	}

	/// <summary>
	/// Removes the sample displays and arms both goals, which ignore drops until now.
	/// </summary>
	public void IntroEnd(){
		Destroy(category1Master.gameObject);
		Destroy(category2Master.gameObject);
		goal1.isEnabled = true;
		goal2.isEnabled = true;
	}

	public void TimeUp(){
		EndFoodGrab (false);
	}

	public void EndFoodGrab(bool _isSuccess){
		if (_isSuccess) {
			isSuccess = true;
			endMessage.text = "Good Sorting!";
			animator.Play ("FoodGrabEnd");
	
		} else {
			isSuccess = false;
			endMessage.text = "Maybe Next Time!";
			animator.Play ("FoodGrabEnd");
		}
		// Stops the timer so it cannot fire TimeUp after the round is already decided.
		timer.forceStop = true;
	}

	public void OnSort(){
		// The check comes before the score update, so the final sort still adds score. For
		// example, with 5 foods the fifth sort brings the count to 0 and ends the round as a
		// success.
		if (currentActiveFoods <= 0) {
			EndFoodGrab (true);
		}

		//Update Score UI
		score += scorePerFood;
		foodCountUI.text = currentActiveFoods.ToString ();
	}

}
