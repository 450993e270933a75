/*
 * Wraps an AudioMixer: volume setters write to exposed parameters named by the string fields, and
 * togglePauseSnapshot blends between two snapshots.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace MITEVIK
{
	public class RSoundManager : MonoBehaviour {
		[Header ("Components")]
		public AudioMixerSnapshot paused;
		public AudioMixerSnapshot unpaused;
		public AudioMixer mixer;

		/// <summary>
		/// Each string must match an exposed parameter name in the mixer asset.
		/// </summary>
		public string musicVolume="musicVolume";
		public string sfxVolume="sfxVolume";
		public string noFxVolume="noFxVolume";
		public string pauseFxVolume="pauseFxVolume";
		public float transitionToTime=0.01f;
		public float transitionFromTime=0.2f;

		public virtual void setSFXVolume(float tVolume){
			mixer.SetFloat (sfxVolume, tVolume);
		}

		public virtual void setMusicVolume(float tVolume){
			// Music is written to two parameters so both keep the same level.
			mixer.SetFloat (noFxVolume, tVolume);
			mixer.SetFloat (pauseFxVolume, tVolume);
		}

		public virtual void togglePauseSnapshot(bool tIsPaused){
			if (tIsPaused) {
				// Entering pause blends over transitionToTime (0.01 s by default), leaving it over
				// transitionFromTime (0.2 s).
				paused.TransitionTo (transitionToTime);
			} else {
				unpaused.TransitionTo(transitionFromTime);
			}
		}
	}	
}
