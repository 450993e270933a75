/*
 * Moves the racer forward on its own while it is alive and slides it between three lanes on
 * swipes. isAlive, which is set by PizzaRace, gates both the forward movement and the lane
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PizzaRacePlayer : MonoBehaviour
{
    public GameObject player;

    public float acceleration;
    public float friction;
    public float speedPlayerIsMoving;
    public float laneSwitchSpeed = .35f;
    
	public bool isAlive;

	protected float timePassed;
	protected float distanceTraveled;
	protected float initPos;

	public Position playerPos;

	[Header("Animations")]
	public Animator playerAnimator;
	public SpriteRenderer playerSprite;
	
	protected int _changeLanesHash = Animator.StringToHash("ChangeLanes");
	protected int _deathHash = Animator.StringToHash("Death");



	CharacterController controller;

    void Start () {
		controller = this.gameObject.GetComponent<CharacterController> ();
		playerPos = Position.Center;
		initPos = player.transform.position.z;
    }

    void Update () { //if the game is movng then it should activate the forward moving mechanism
	   if(isAlive) {
       // The speed changes once per frame, not per second, and levels off where speed equals
       // (speed + acceleration) × friction. Example: an acceleration of 0.5 with a friction of 0.9
       // settles at 4.5.
       speedPlayerIsMoving = speedPlayerIsMoving + acceleration;
       speedPlayerIsMoving = speedPlayerIsMoving * friction;
		// SimpleMove takes a speed in units per second and applies gravity by itself.
		controller.SimpleMove (Vector3.forward * speedPlayerIsMoving);
		}
		// These two values keep updating even after the racer dies.
		distanceTraveled = player.transform.position.z - initPos;
		timePassed = timePassed + Time.deltaTime;

    }

	/// <summary>
	/// Swiping right from the right lane leaves playerPos as it was, but switchLanes still runs
	/// again.
	/// </summary>
	public void onSwipeRight () {	
		if(isAlive) {
			if (playerPos == Position.Left) {
				playerSprite.flipX = false;
                playerPos = Position.Center;
			} else if (playerPos == Position.Center) {
                playerSprite.flipX = false;
                playerPos = Position.Right;
			}
			switchLanes ();
		}
	}

	public void onSwipeLeft () {
		if(isAlive) {
			if (playerPos == Position.Right) {
				// flipX is true whenever the sprite ends a move facing left.
				playerSprite.flipX = true;
                playerPos = Position.Center;
			} else if (playerPos == Position.Center) {
                playerSprite.flipX = true;
                playerPos = Position.Left;
			}
			switchLanes ();
		}
	}
		
	void switchLanes () { 
		// Any tween still running on the player is cancelled first, so a quick second swipe aims
		// for the new lane instead of finishing the old one.
		LeanTween.cancel(player);
		// The enum's numeric value is used directly as the lane's world x position.
		LeanTween.moveX(player, (float)playerPos, laneSwitchSpeed).setEase (LeanTweenType.easeOutSine);
		playerAnimator.Play (_changeLanesHash);
	}

	public void TriggerDeathAnimation () {
		playerAnimator.Play (_deathHash);
	}


    /// <summary>
    /// The values are world x offsets: left is -2, centre is 0 and right is 2.
    /// </summary>
    public enum Position { 
		Center = 0,
        Left = -2,
		Right = 2,
    }

}
