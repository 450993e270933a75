/*
 * A track item in the pizza race. A hydrating item changes hydration and score on contact and
 * plays a water or soda splash, while a finish-line item ends the race as a win.
 */
using UnityEngine;
using TMPro;

public class PizzaRaceInteractable : MonoBehaviour {
	[Header("Components")]
	public MITEVIK.PizzaRace gameManager;
	public Animator animator;
	public TextMeshPro scoreText;

	[Header("Properties")]
	public bool isHydrating;
	public bool isFinishLine;
	public float hydrationAmt;

	public int scoreValue;

	protected int _splashWaterHash = Animator.StringToHash("SplashWater");
    protected int _splashSodaHash = Animator.StringToHash("SplashSoda");
	protected int _finishLineCompleteHash = Animator.StringToHash("FinishLineComplete");

	void Start () { 
	// A nonzero value shows as a label, so 5 displays as "+5".
	if (scoreValue != 0 && scoreText != null) {
			scoreText.text = "+" + scoreValue.ToString();
		}
	}

	void OnTriggerEnter () { //implement the collider on the opposite object to detect the collision
		// isHydrating is tested first, so an item with both flags never ends the race.
		if(isHydrating) {
			gameManager.addHydration(hydrationAmt, scoreValue);
			// A negative amount drains hydration and plays the soda splash instead of the water
			// one.
			if(hydrationAmt >= 0)
			animator.Play(_splashWaterHash);
			else
			animator.Play(_splashSodaHash);
		}
		else if(isFinishLine) {
			animator.Play(_finishLineCompleteHash);
			gameManager.endPizzaRace(true);
		}
			
	}

	public void destroySelf () {
		Destroy(this.gameObject);
	}
}
