/*
 * Cycles a camera through preset transforms. camIndex starts at 0, so the first nextView moves to
 * position 1 and wraps after the last.
 */
using UnityEngine;

public class RTransitionTester : MonoBehaviour {
	public Camera cam;
	public Transform[] cameraPositions;
	protected int camIndex;

	public void nextView() {
		if (camIndex >= (cameraPositions.Length - 1)) {
			//restart at 0.
			camIndex = 0;
		} else {
			//go to next slot.
			camIndex = camIndex + 1;
		}
		Debug.Log("camIndex = " + camIndex);

		cam.transform.position = cameraPositions[camIndex].position;
	}
}
