/*
 * Makes wandering food flee. When an undragged pawn enters the monster's trigger while isEnabled
 * is set, the pawn runs to a screen edge.
 */
using UnityEngine;
using MITEVIK;

public class FoodGrabMonster : MonoBehaviour {

	public FoodGrabMonsterController controller;
	public bool isEnabled;

	[Header("Locations")]
	public Transform mouthPosRight;
	public Transform mouthPosLeft;

	void OnTriggerEnter2D(Collider2D tCollider){
		FoodGrabPawn tPawn = tCollider.GetComponent<FoodGrabPawn>();
		if(tPawn != null && !tPawn.isSelected && isEnabled){	
			Debug.Log ("monster proximity triggered");
			Vector3 tMonsterLocation = new Vector3(this.transform.position.x, this.transform.position.y, 0);
			tPawn.controller.GenerateRetreatLocation(tMonsterLocation);
		}
	}
}
