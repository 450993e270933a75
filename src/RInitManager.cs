/*
 * Intro scene that fades a mask graphic's alpha from 0 to 1, holds it, then fades it back to 0,
 * each phase lasting a third of timeToWait, and finally asks RPizzacade to fade into RMain.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RInitManager : RLevel {

	public float timeToWait;
	public MaskableGraphic mask;


	/// <summary>
	/// Skips base.Awake, so it doesn't create RPizzacade; the final call needs that instance to
	/// exist already.
	/// </summary>
	protected override void Awake()
	{
		StartCoroutine(intro());
	}

	IEnumerator intro()
	{
		float tempDuration = timeToWait / 3f;
		float tempAlphaTrackValue = 0;

		while (tempAlphaTrackValue < 1f)
		{
			tempAlphaTrackValue += (1f * Time.deltaTime) / tempDuration;
			if (tempAlphaTrackValue >= 1f)
			{
				tempAlphaTrackValue = 1f;
			}
			mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, tempAlphaTrackValue) ;
			yield return null;
		}

		yield return new WaitForSeconds(timeToWait / 3f);

		while (tempAlphaTrackValue > 0)
		{
			tempAlphaTrackValue -= (1f * Time.deltaTime) / tempDuration;
			if (tempAlphaTrackValue <= 0)
			{
				tempAlphaTrackValue = 0;
			}
			mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, tempAlphaTrackValue);
			yield return null;
		}

		RPizzacade.instance.callFadeLevelIn("RMain");
	}
}
