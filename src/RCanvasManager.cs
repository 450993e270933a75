/*
 * Keeps references to a canvas, a spare canvas object and a fade curtain graphic, with a fade
 * coroutine that yields once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RCanvasManager : MonoBehaviour {
	public Canvas canvas;
	public GameObject tempCanvas;

	public MaskableGraphic fadeCurtain;
	int fadeDuration;

	public void fadeTransition(int tDuration) {
	}

	public void transferCanvasItems(Canvas tCanvas) {
	}

	private IEnumerator fade(int fadeDir) {
		yield return null;
	}

}
