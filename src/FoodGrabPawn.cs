/*
 * Food pawn state shared by the drag, goal and monster scripts. isSelected marks an active drag,
 * and isSorted marks a finished pawn. OnSort and OnFail both stop movement, play their clip and
 * destroy the pawn after destroyTime.
 */
using UnityEngine;
using MITEVIK;

public class FoodGrabPawn : RFood {
	[Header("Food Grab Pawn")]
	public FoodGrabController controller;
	public Animator animator;
	public SpriteRenderer foodSprite;
	public float destroyTime;
	public Color juiceColor;

	public bool isSorted;
	public bool isSelected;
	public bool isDraggable = true;

	protected int _sortedHash = Animator.StringToHash("Sorted");
	protected int _onFailHash = Animator.StringToHash("OnFail");

	public void OnSort(){
		controller.enabled = false;
		isSorted = true;
		animator.Play(_sortedHash);
		Destroy (this.gameObject, destroyTime);
	}

	public void OnFail(){
		controller.enabled = false;
		// Failed pawns are also marked sorted, so releasing the drag does not restart their
		// wandering.
		isSorted = true;
		animator.Play(_onFailHash);
		Destroy (this.gameObject, destroyTime);
	}

	/// <summary>
	/// Unity also calls this while destroying the object. Here it disables movement and collisions,
	/// and raises the sprite to sorting order 15.
	/// </summary>
	public void OnDisable(){
		controller.enabled = false;
		Collider2D tCollider = GetComponent<Collider2D>();
		tCollider.enabled = false;
		animator.enabled = false;
		foodSprite.sortingOrder = 15;
	}


}
