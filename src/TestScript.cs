/*
 * On Awake, pins the assigned RectTransform's anchors to its parent's center (0.5, 0.5).
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

	public RectTransform trans;
	// Use this for initialization
	void Awake () {
		trans.anchorMax = Vector2.up*0.5f + Vector2.right * 0.5f;
		trans.anchorMin = Vector2.up * 0.5f + Vector2.right * 0.5f;
	}
	
}
