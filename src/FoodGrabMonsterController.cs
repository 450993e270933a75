/*
 * Drives the monster's wandering. It picks random points inside a square of half-width
 * monsterMoveRange around the origin, idles or eats while the component is disabled for a pause,
 * then re-enables itself with a move clip. The _isRunning flag is cleared by OnSuccess so that no
 * later pause brings it back.
 */
using UnityEngine;
using System.Collections;
using MITEVIK;

public class FoodGrabMonsterController : RController {
	public float monsterMoveRange;
	public float minimumMoveDistance;
	public float minWaitTime;
	public float maxWaitTime;

	[Header("Animation")]
	public SpriteRenderer monsterSprite;
	public Animator monsterAnimator;
	public float eatAnimationTime;
	bool _isRunning = true;

	int _monsterMoveEndHash = Animator.StringToHash("MonsterEndMove");
	int _monsterMoveBeginHash = Animator.StringToHash("MonsterBeginMove");
	int _monsterIdleHash = Animator.StringToHash("MonsterIdle");
	int _monsterEatHash = Animator.StringToHash("MonsterEat");
	[HideInInspector] public int _monsterVictoryHash = Animator.StringToHash("MonsterVictory");
	int _monsterBarfBeginHash = Animator.StringToHash("MonsterBarfBegin");

	// Use this for initialization
	void OnEnable () {
		if(_isRunning){
			moveProgress = 0;
		}
	}

	/// <summary>
	/// Picks the next point, idles, and pauses for a random time between minWaitTime and
	/// maxWaitTime.
	/// </summary>
	public override void GenerateMoveLocation(){
		GenerateMovePoints ();
		monsterAnimator.Play ("MonsterIdle");
		StartCoroutine ("ReEnableIn", Random.Range (minWaitTime, maxWaitTime));
	}

	public virtual void EatFoodItem(){
		GenerateMovePoints ();
		monsterAnimator.Play ("MonsterEat");
		// Cancels any pending idle pause, so the eat wait alone decides when movement resumes.
		StopAllCoroutines();
		StartCoroutine("ReEnableIn", eatAnimationTime);
	}
	//Method that doesn't reenable abilties
	public virtual void GenerateMovePoints(){
		// Runs the base logic first, then overwrites its start and target with the monster's own
		// square.
		base.GenerateMoveLocation();
		moveProgress = 0;
		initPosition = this.transform.position;
		moveLocation = new Vector3(Random.Range(-monsterMoveRange,monsterMoveRange), Random.Range(-monsterMoveRange,monsterMoveRange), 0);
		// Recurses until the target lies at least minimumMoveDistance away, which needs
		// monsterMoveRange large enough to allow such a point.
		if(Vector3.Distance(initPosition, moveLocation) < minimumMoveDistance){
			GenerateMovePoints();
			Debug.Log ("Regenerating Move Points");
		}
	}

	public IEnumerator ReEnableIn(float tSeconds){
		if (!_isRunning) {
			yield break;
		}
		this.enabled = false;
		yield return new WaitForSeconds (tSeconds);
		// Checked again after the wait, so a success during the pause leaves the monster stopped.
		if (!_isRunning) {
			yield break;
		}
		DetermineMoveAnimation ();
		this.enabled = true;

	}

	void DetermineMoveAnimation(){
		// Moving right, or straight up or down, sets flipX to true.
		if ((initPosition.x - moveLocation.x) <= 0) {
			monsterSprite.flipX = true;
		} else {
			monsterSprite.flipX = false;
		}
		monsterAnimator.Play (_monsterMoveBeginHash);
	}

	public override void MoveEndActions(){
		base.MoveEndActions ();
		monsterAnimator.Play (_monsterMoveEndHash);
	}

	public void OnFail(){
		//monster sprite flips to face right
		StopAllCoroutines ();
		monsterSprite.flipX = true;
		monsterAnimator.Play (_monsterBarfBeginHash);
		this.enabled = false;
	}

	/// <summary>
	/// Clearing _isRunning makes ReEnableIn exit early and keeps OnEnable from resetting
	/// moveProgress.
	/// </summary>
	public void OnSuccess(){
		this.enabled = true;
		StopAllCoroutines();
		monsterAnimator.SetBool("isVictory", true);
		_isRunning = false;
		this.enabled = false;
	}
}
