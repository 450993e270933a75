using UnityEngine;

/// <summary>
/// Moves its object from initPosition to moveLocation while enabled. moveSpeed is the share of the
/// leg covered per second, so 0.2 takes 5 seconds; at the end MoveEndActions starts the next leg.
/// </summary>
public class RController : MonoBehaviour {
	public float moveProgress;
	public Vector3 initPosition;
	public Vector3 moveLocation;
	public float moveSpeed;

	void Update () {
		moveProgress += Time.deltaTime * moveSpeed;
		this.transform.position = Vector3.Lerp(initPosition, moveLocation, moveProgress);
		if (moveProgress >= 1f) {
			MoveEndActions();
		}
	}

	/// <summary>
	/// Starts a new leg from where the object stands; subclasses pick the destination.
	/// </summary>
	public virtual void GenerateMoveLocation () {
		moveProgress = 0;
		initPosition = this.transform.position;
	}

	public virtual void MoveEndActions () {
		GenerateMoveLocation();
	}
}
