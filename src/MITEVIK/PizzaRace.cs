using UnityEngine;
using RUtility;
using UnityEngine.UI;

namespace MITEVIK{
public class PizzaRace : RMinigame{

	[Header("Debug")]
	public GameObject debugButtonPanel; //use the debug script to implement the GUI

	//All the GameObjects required to be referenced, no changes need to be made from within this script
	[Header("Game Objects")]
	public GameObject finishLine;
	public GameObject [] items;
	public GameObject player;
	public Camera playerCam;

	[Header("Positions")]
	public Transform cameraPosition; //the position that the camera should be assigned as a child of when it is starting up
	public Transform spawnPosition;
	public int[] lanePositions;

	[Header("Game Variables")]
	public int itemCount; //items can spawn per game -> need to adjust difficulty for this affect
	public float raceLengthTime; //setting this based upon how wide the finish line has been place, 17 seems to be the variable I decided upon to match the assets of the obstacles set to be sunk in the ground
	public float playerSpeed;

	bool _isRunning;
	float distanceToFinish; //is the size of the map calculated when they spawn
	float hydrationDecayRate;
	bool gameOver;

	SpriteRenderer playerSprite;
	PizzaRacePlayer playerMovement;
	
	System.Collections.Generic.List<PizzaRaceInteractable> spawnedItems;

	[Header("UI Items")]
	public Image hydrationBar;
	
	[Header("Animation")]
	public Animator slideAnimator;
	
	public float obstacleSpawnStart = 12f; //distance at which the first actor should appear
	public float hydrateDecayAmt = 1f;
	public float currentHydration = 1f; 

	/// <summary>
	/// enableEditorMode always leaves the debug panel hidden.
	/// </summary>
	protected override void Awake () {
		base.Awake ();
		enableEditorMode ();
	}

	/// <summary>
	/// The player stays invisible until InitPizzaRace makes it white.
	/// </summary>
	void Start(){
		playerMovement = player.GetComponent<PizzaRacePlayer>();
		playerSprite = player.GetComponent<SpriteRenderer> ();

		playerSprite.color = Color.clear;
		spawnedItems = new System.Collections.Generic.List<PizzaRaceInteractable>();
		currentHydration = 1f;
	}

	public override void main(){
		base.main ();
		SetDifficulty ();
		isRunning = true;
		InitPizzaRace (); //enable the panel and trigger the game to start using the default values assigned in the Inspector
	}	

	protected void enableEditorMode() {
		if(debugButtonPanel != null) {
			debugButtonPanel.SetActive(true);
			debugButtonPanel.SetActive(false);
		}
	}

    public void TimeUp()
    {

    }

	public override void disable() {
		base.disable ();
	}

	public void OnDisable() {
		base.disable ();
	}
		
	void SetDifficulty(){
		switch (game.difficulty) {
		case Difficulty.EASY:
			break;
		case Difficulty.MEDIUM:
			// MEDIUM and HARD both lengthen the race by one unit; HARD adds more speed, more items
			// and a lower decay factor.
			raceLengthTime = raceLengthTime + 1;
			playerSpeed = playerSpeed + .25f;
			hydrateDecayAmt = hydrateDecayAmt - .2f;
			itemCount = itemCount + 1;
			break;
		case Difficulty.HARD:
			raceLengthTime = raceLengthTime + 1;
			playerSpeed = playerSpeed + .5f;
			hydrateDecayAmt = hydrateDecayAmt - .3f;
			itemCount = itemCount + 2;
			break;
		}
	}

	void Update(){
		if(_isRunning) {
			// Hydration drains by 1 over hydrationDecayRate seconds; for example raceLengthTime 3
			// with hydrateDecayAmt 1 empties the bar in 3 seconds with no pickups.
			currentHydration -= Time.deltaTime / hydrationDecayRate;
			currentHydration = Mathf.Clamp (currentHydration, 0f, 1f);

			hydrationBar.rectTransform.localScale = new Vector3 (currentHydration, 1f, 1f);

			//checks for whether the player has reached and end game sequence
			if (currentHydration <= 0f && gameOver == false) {
				endPizzaRace (false);
				gameOver = true;
            }
		}
	}

	/// <summary>
	/// Cancels running tweens first so an earlier camera or lane tween can't move objects after the
	/// reset.
	/// </summary>
	public void InitPizzaRace(){
		//resetting of all the game variables
		LeanTween.cancel(playerCam.gameObject);
		LeanTween.cancel(player);

		player.transform.position = spawnPosition.position;
		cameraReset ();

		//refreshes the list each time a game is played, requires all items on the list (spawned) to be destoryed
		for (int i = spawnedItems.Count - 1; i >= 0; i--) {
			if (spawnedItems [i] != null) //a picked-up item may have destroyed itself already
				Destroy (spawnedItems [i].gameObject);//need to destroy all the spawn objects still in the scene
			spawnedItems.RemoveAt (i); //remove all items from the list
		}
		// The list becomes null here; spawnObstacles creates a new one when it adds the first
		// item.
		spawnedItems = null;
		playerSprite.color = Color.white;

		_isRunning = true;

		playerMovement.isAlive = true;
		playerMovement.acceleration = playerSpeed;
		gameOver = false;
		currentHydration = 1f;

		//resetting the finish line here
		distanceToFinish = (raceLengthTime * 13.5f) - 3;	//53 for 4 second game, 40.5f for 3 second game, 27 for a 2 second game, 13.5f for a 1 second game, multiples are exact	
		finishLine.transform.position = new Vector3 (0f, 2f, distanceToFinish); //accomodate the finish line
		// Ties the decay time to race length rather than to frames.
		hydrationDecayRate = raceLengthTime * hydrateDecayAmt; //hardcoding the game so that the decay rate is based upon how long the race is, this is done so that the decay rate isn't based upon frames

		spawnObstacles(); //spawn the obstacles
	}

	public void PlaySlideAnimation () {
        Debug.Log("playing the slide animation");
		slideAnimator.Play ("Slide");
	}

	//This is where all the obstacles are being spawned, the game object should always take into account the amount of items always being spawned
	void spawnObstacles () {
		int pos = 0;
		bool spawnBonus = true;
		float spawnDistance = obstacleSpawnStart; //every race starts its obstacles here again

		for (int i = itemCount; i >= 0; i--) {
			int lanePos = Random.Range (0, 3); //will need to resubstitute with the variables of the lanePositions

			//estimated size of each obstalce is 7 
			pos++;	

			// Cycles through the regular items and never reaches the last entry, which is kept for
			// the bonus.
			if (pos >=  (items.Length - 1)) {
				pos = 0;
			}

			//if the last item is too close to the player and the spawn portion of the game has passed and there is no bonus item
				//then spawn the bonus item
			if (spawnBonus && i < (itemCount - 2)) {
				if (Random.Range (0, 10) <= 1) {
					pos = items.Length - 1; //spawn the bonus item
					spawnBonus = false;
				} 
			}

			GameObject spawnedItemGraphics = (GameObject)Instantiate (items [pos], new Vector3 (lanePositions[lanePos], 1f, spawnDistance), Quaternion.identity);
			PizzaRaceInteractable spawnedItem = spawnedItemGraphics.GetComponent <PizzaRaceInteractable> ();

			spawnedItem.gameManager = this;
			spawnedItem.transform.SetParent (this.transform);

			if(spawnedItems == null)
				spawnedItems = new System.Collections.Generic.List<PizzaRaceInteractable>();
			
			spawnedItems.Add (spawnedItem);

			//the position of the camera can't be changed, has to remain static and is adjusted to this spacing which is 15f units away from the finish
			//2 obstacles per second
			spawnDistance = spawnDistance + ((distanceToFinish - 15f) / itemCount);
		}

	}
		
	void cameraReset () {		
		playerCam.transform.SetParent (cameraPosition.transform);
		playerCam.transform.localRotation = Quaternion.identity;
		playerCam.transform.position = cameraPosition.position; //reset the position of the camera to the initialized position
	}

	/// <summary>
	/// Hydration is not clamped here; Update clamps it the next frame.
	/// </summary>
	public void addHydration (float tAmt, int tScore = 0) {
		currentHydration = currentHydration + tAmt;
		score = score + tScore;
	}

	public void endPizzaRace(bool isSuccessful) {
		if (isSuccessful) {
			gameOver = true;
			isWin = true;
			// Detaches the camera anchor from the player so the camera stays behind at the finish.
			cameraPosition.transform.SetParent (this.transform, true);
            anim.Play("Succeed");
        } else {
			playerMovement.isAlive = false;

			// The camera tweens for 4 seconds to a point 4 units above the stopped player.
			LeanTween.move(playerCam.gameObject, new Vector3(player.transform.position.x,player.transform.position.y + 4f 
				     ,player.transform.position.z), 4f).setEase(LeanTweenType.easeInSine); //the finish line main player cam has to follow the main player because the car is moving
			
            anim.Play("Fail");
            playerMovement.TriggerDeathAnimation();
            isWin = false;
            sendLossEvent();
		}
        _isRunning = false;
	}
}
	}
