using UnityEngine;
using UnityEngine.UI;

public class PizzaRaceInput : MonoBehaviour {

	public Vector2 startPos; //will use the Vector2 start position for determining the base of the track
	public Vector2 direction;

	public float swipeDeadZone;
	public float swipeMinimum; //sets the swipe into a minimum  
	public bool isDirected;

	public PizzaRacePlayer player;
	public Text debugText1;
	public Text debugText2;

	void Update () { 
		HandleTouchInput ();
	}
		
	/// <summary>
	/// Only the first touch is read.
	/// </summary>
	void HandleTouchInput () { 
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);

			switch(touch.phase){
			//only attribute to a phase of swipe, however we want the player to be able to select the direction quickly

			//Initial Touch
			case TouchPhase.Began:
			startPos = touch.position;
			direction = Vector2.zero; // a tap with no movement must not reuse the last swipe's direction
			// Each new touch allows exactly one lane change.
			isDirected = false; //if isDirected then the player has already pushed his directory in advance so the movement is ignored
			break;

			//Sliding
			case TouchPhase.Moved:
			direction = touch.position - startPos;
			DirectionOverride(touch); //will override the direction and have the player switch lanes while still moving
			break;

			//Stationary
			case TouchPhase.Stationary: //player has to stop swiping completely
			break;

			//Ending of Touch
			case TouchPhase.Ended:
			DetermineDirection(touch); //if no direction yet and they lift then assign the direction toward their finger
			isDirected = true;
			break;
			}
		}
	}

	/// <summary>
	/// Changes lane mid-swipe once the horizontal travel passes swipeMinimum, then ignores the rest
	/// of that touch.
	/// </summary>
	void DirectionOverride (Touch touch) { 
		if (!isDirected) { //makes sure that we aren't switching from left to right or right to left before hand
			if (Mathf.Abs (direction.x) > swipeMinimum) {
				if (direction.x > 0) {
					player.onSwipeRight ();
				} else {
					player.onSwipeLeft ();
				}
				isDirected = true;
			}
		}
	}
		
	/// <summary>
	/// On release, a swipe past the dead zone picks its direction; a short tap picks the side of
	/// the screen it started on.
	/// </summary>
	void DetermineDirection (Touch touch) { //Touch Phase Ended
		if (!isDirected) {
			if (Mathf.Abs (direction.x) > swipeDeadZone) {
				if (direction.x > 0) {
					player.onSwipeRight ();
				} else {
					player.onSwipeLeft ();
				}
			} else {
				if (startPos.x > Screen.width * 0.5f) {
					player.onSwipeRight ();
				} else {
					player.onSwipeLeft ();
				}
			}
		}

	}
}
