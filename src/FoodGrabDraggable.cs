using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Lets the player drag a food pawn in world space, as long as the pawn's isDraggable flag is set.
/// While dragging, it pauses the pawn's wandering and marks it selected, which the goals require
/// before they accept a drop.
/// </summary>
public class FoodGrabDraggable : MonoBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {
	
	public Animator animator;
	public FoodGrabPawn pawn;

	protected int _selectedHash = Animator.StringToHash("Selected"); 
	protected int _idleHash = Animator.StringToHash("Idle"); 

	// Use this for initialization
	void Start () {
	
	}

	public void OnBeginDrag(PointerEventData eventData){
		if(pawn.isDraggable){	
			animator.Play(_selectedHash);
			pawn.controller.enabled = false;
			pawn.isSelected = true;
		}
	}

	public void OnInitializePotentialDrag(PointerEventData eventData){
	}

	public void OnDrag(PointerEventData eventData) {
		if(pawn.isDraggable){	  
			Vector3 tPos = Camera.main.ScreenToWorldPoint(eventData.position);
			// z is forced to -1 so the dragged food sits in front of the other pawns.
			tPos = new Vector3(tPos.x, tPos.y, -1);
			this.transform.position = tPos;
		}
	}

	public void OnEndDrag(PointerEventData eventData){
		if(pawn.isDraggable){	
			pawn.isSelected = false;
			// A pawn that a goal already sorted mid-drag keeps its sorted clip and stays still.
			if(!pawn.isSorted){
				animator.Play(_idleHash);
				pawn.controller.enabled = true;
			}
		}


	}

}
