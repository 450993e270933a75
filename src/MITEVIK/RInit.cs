/*
 * Shows the startup logos. Awake makes them transparent and starts fadeIn, which fades them in,
 * holds them for stayDuration, then waits for the RGPGAuthenticate component on the same object to
 * finish. fadeOut then fades the logos out and loads RMain. Awake also advances two boot flags in
 * MITEVIK.instance.data, and Start logs attribution data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace MITEVIK
{
	public class RInit : MonoBehaviour 
	{
		public MaskableGraphic[] logoObjects;
		protected RGPGAuthenticate gpgAuth;
		public Text debugText;
		public float fadeDuration = 1.0f;
		public float stayDuration = 3.0f;


		public void Awake ()
		{
			foreach(MaskableGraphic iG in logoObjects)
			{
				iG.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
			}

			gpgAuth = GetComponent<RGPGAuthenticate> ();


			StartCoroutine (fadeIn ());

			// The first boot sets only isSecondBoot, so isDailyEligible becomes true on the second
			// launch at the earliest. Assumes MITEVIK.instance already exists.
			if (!MITEVIK.instance.data.isSecondBoot)
			{
				MITEVIK.instance.data.isSecondBoot = true;

			}
			else if (!MITEVIK.instance.data.isDailyEligible)
			{
				MITEVIK.instance.data.isDailyEligible = true;
			}
		}

		private void Start()
		{
			Kochava.AttributionCallback attrinCall = new Kochava.AttributionCallback(AttributionCallback);
			Kochava.SetAttributionCallback(attrinCall);
			string data = Kochava.GetAttributionData();
			Debug.Log("attribution data = " + data);
			// A direct call logs data that is already available without waiting for the callback.
			AttributionCallback(data);
		}

		static void AttributionCallback(string data) {
			Debug.Log ("Attribution hee hee Data " + data);
		}


		public IEnumerator fadeIn ()
		{
			yield return StartCoroutine (RDrone.fadeMultiple (logoObjects, true, fadeDuration));

			yield return new WaitForSeconds (stayDuration);

			// Without the component, the authorization wait is skipped and the logos fade out
			// straight away.
			if (gpgAuth != null)
			{
				gpgAuth.attemptAuthorize ();
			} 
			else
			{
				Debug.Log ("gpgAuth was not found");

				StartCoroutine (fadeOut ());
				yield break;
			}
				

			// WaitUntil resumes only once isComplete is true, so the loop body runs at most once.
			while (!gpgAuth.isComplete) 
			{
				Debug.Log ("Now we wait");
				yield return new WaitUntil (() => gpgAuth.isComplete);
			}

			yield return new WaitForSeconds (0.75f);

			Debug.Log ("WE MADE IT!");
			StartCoroutine (fadeOut ());
		}

		public IEnumerator fadeOut()
		{
			yield return StartCoroutine (RDrone.fadeMultiple (logoObjects, false, fadeDuration));

			// When an object named PriceAdjustor exists, the pause button and the scene switch are
			// skipped.
			if (GameObject.Find ("PriceAdjustor") == null)
			{
				MITEVIK.instance.pauseButton.SetActive (true);
				SceneManager.LoadScene ("RMain");
			}
		}
	}
}
