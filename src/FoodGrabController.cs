/*
 * Moves a food pawn around the screen. Each time the controller is enabled, it picks a random
 * on-screen target at least minimumMoveDistance away, with a slow speed and a walk clip.
 * GenerateRetreatLocation replaces that target with a fast run toward the nearest side edge.
 */
using UnityEngine;
using MITEVIK;

public class FoodGrabController : RController {
	public Vector3 moveTarget;
	public Transform movePositionParent;

	[Header("Animation")]
	public Animator animator;


	GameObject tMarker;

	public float minimumMoveDistance = 2.5f;
	int ScreenOffset = 40;

	int _walkLeftHash = Animator.StringToHash("WalkLeft");
	int _walkRightHash = Animator.StringToHash("WalkRight");
	int _runLeftHash = Animator.StringToHash("RunLeft");
	int _runRightHash = Animator.StringToHash("RunRight");

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
	}

	void OnEnable(){
		GenerateMoveLocation ();
	}

	public override void GenerateMoveLocation ()
	{
		// Without a parent, no target is chosen, so pawns that were never given one stay still.
		if(movePositionParent != null){
			moveProgress = 0;
			initPosition = this.transform.position;
			do {
				moveTarget = GeneratePointOnScreen();
				Debug.Log("regenerating splines");
			} while(Vector3.Distance(this.transform.position, moveTarget) <= minimumMoveDistance);
			moveLocation = moveTarget;
			moveSpeed = Random.Range(0.1f, 0.2f);
			DetermineAnimation(false);
		}



	}

	Vector3 GeneratePointOnScreen(){
		//Calculating screen points
		float ScreenX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x;
		float ScreenY = Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height,0)).y;
		
		//Construct Random Vector on Screen
		Vector3 tPosition = new Vector3(Random.Range (-ScreenX, ScreenX), Random.Range (-ScreenY, ScreenY), 0);

		//Set new Move Location
		return tPosition;
	}

	void DetermineAnimation(bool isRunning){
		if (isRunning) {
			// A target to the left of the start plays the left-facing clip. Equal x counts as
			// right.
			if(initPosition.x > moveLocation.x){
				animator.Play(_runLeftHash);
			}else{
				animator.Play(_runRightHash);
			}
		} else {
			if(initPosition.x > moveLocation.x){
				animator.Play(_walkLeftHash);
			}else{
				animator.Play(_walkRightHash);
			}
		}
	}

	public void GenerateRetreatLocation(Vector3 tMonsterLocation){
		Debug.Log("Generate retreat location called");
		float screenX;
		// Chooses the edge on the pawn's own half of the screen, ScreenOffset pixels inside it.
		// For example, at width 1080 a pawn at 700 px goes to x = 1040.
		if(Camera.main.WorldToScreenPoint(this.transform.position).x >= Screen.width/2){
			screenX = Screen.width - ScreenOffset;
		}else{
			screenX = ScreenOffset;
		}

		moveProgress = 0;
		initPosition = this.transform.position;
		Vector3 retreatPosition;
		retreatPosition = Camera.main.ScreenToWorldPoint(new Vector3(screenX, Random.Range(0, Screen.height), 0));
		moveLocation = new Vector3(retreatPosition.x, retreatPosition.y, 0); 
        // Faster than the 0.1 to 0.2 wander speed, which matches the run clip chosen next.
        moveSpeed = .5f;
		DetermineAnimation(true);
	}
}
