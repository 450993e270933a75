/*
 * Turns off the Animator on this GameObject once OnSetupEnd is called.
 */
using UnityEngine;

public class SaltPretzelAnimationEvents : MonoBehaviour {

	public void OnSetupEnd ()
	{
		Animator myAnim = this.GetComponent<Animator>();
		myAnim.enabled = false;
	}
    	
}
