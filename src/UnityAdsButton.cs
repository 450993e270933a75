/*
 * Draws a button each GUI pass that shows an ad for zoneId when ready, then logs its result.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsButton : MonoBehaviour
{
	public string zoneId;

	void OnGUI () {
		// An empty inspector value reaches the ad calls as null.
		if (zoneId == string.Empty)
			zoneId = null;
		
		Rect buttonRect = new Rect (10,10, 150, 50);
		if (GUI.Button (buttonRect, Advertisement.IsReady (zoneId) ? "Show Ad" : "Waiting...")) {
			ShowOptions options = new ShowOptions ();
			options.resultCallback = HandleShowResult;
			// Checked again, so clicking while "Waiting..." shows nothing.
			if (Advertisement.IsReady (zoneId))
				Advertisement.Show (zoneId, options);
		}
	}

	void HandleShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Failed:
			Debug.Log ("Failed");
			break;
		case ShowResult.Finished:
			Debug.Log ("Finished");
			break;
		case ShowResult.Skipped:
			Debug.Log ("Skipped");
			break;
		}
	}
}
