/*
 * Judges pawns dropped onto a goal's trigger. It works with either of two managers: with
 * foodGrabManager set, a drop counts only if the pawn lists the goal's targetEffect. Otherwise it
 * checks isHealthy, and healthy food is fed to the monster. A correct drop decrements the
 * manager's count before calling its OnSort, and a wrong drop ends the round as a failure.
 */
using UnityEngine;
using MITEVIK;
using TMPro;

public class FoodGrabGoal : MonoBehaviour {
	public RFoodGrab gameManager;
	// The older FoodGrab, which sorts by targetEffect; set on its own prefab only.
	public FoodGrab foodGrabManager;
	public FoodGrabMonster monster;

	public TextMeshPro title;
	public GameObject splatFx;

	FoodEffect _targetEffect;
	public bool isEnabled;

	[Header("Animation")]
	public Animator animator;

	/// <summary>
	/// Setting the effect also updates the title, so the label on the goal always matches the
	/// effect it accepts.
	/// </summary>
	public FoodEffect targetEffect{
		get{
			return _targetEffect;
		}
		set{
			_targetEffect = value;
			SetTitle();
		}
	}

	void SetTitle(){
		title.text = targetEffect.ToString ();
	}

	void OnTriggerEnter2D(Collider2D tCollider){
		if(isEnabled){
			FoodGrabPawn tPawn = tCollider.GetComponent<FoodGrabPawn>();
			// Only pawns being dragged count. Wandering pawns that pass through the goal are
			// ignored.
			if(tPawn != null && tPawn.isSelected){
				//Disable Food Collider
				tCollider.enabled = false;
				//Determine Food Status
				if(foodGrabManager != null){
					SpawnJuice(tPawn);
					if(System.Array.IndexOf(tPawn.foodEffect, targetEffect) >= 0){
						foodGrabManager.currentActiveFoods--;
						foodGrabManager.OnSort();
						tPawn.OnSort ();
					}else{
						tPawn.OnFail();
						foodGrabManager.EndFoodGrab(false);
					}
				}else if(tPawn.isHealthy){			
					gameManager.currentActiveFoods--;
					gameManager.OnSort(tPawn);
					tPawn.OnSort ();
					DetermineCollisionSide(tPawn);
					monster.controller.EatFoodItem();
					SpawnJuice(tPawn);
				}else{
					SpawnJuice(tPawn);
					tPawn.OnFail();
					monster.controller.OnFail();
					gameManager.EndFoodGrab(false);
				}
			}
		}

	}

	public void DetermineCollisionSide(FoodGrabPawn _tPawn){
		if(_tPawn.transform.position.x > this.transform.position.x){
			// Turns the monster toward the side the food came from, then tweens the food into that
			// side's mouth over 0.8 seconds.
			monster.controller.monsterSprite.flipX = true;
			LeanTween.move(_tPawn.gameObject, monster.mouthPosRight.position, 0.8f);
			Debug.Log("Food is on the right");
		}else{
			monster.controller.monsterSprite.flipX = false;
			LeanTween.move(_tPawn.gameObject, monster.mouthPosLeft.position, 0.8f);
			Debug.Log("Food is on the left");
		}
	}

	void SpawnJuice(FoodGrabPawn _tPawn){
		Debug.Log ("juice splat should have spawned");
		GameObject tSplat = Instantiate (splatFx, _tPawn.transform.position, Quaternion.identity) as GameObject;
		SpriteRenderer tSprite = tSplat.GetComponent<SpriteRenderer>();
		// The splat takes the pawn's juiceColor, so each food leaves its own colour.
		tSprite.color = _tPawn.juiceColor;
		//Destroy In 1s
		Destroy(tSplat, 1);

	}

}
