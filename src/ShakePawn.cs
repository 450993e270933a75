/*
 * Plays a "Remove" animation and unparents the object, then destroys it once OnRemoveEnd is
 * called.
 */
using UnityEngine;

public class ShakePawn : MonoBehaviour
{
	protected Animator animator;
	protected bool isLastSalt;
	
	protected void Start()
	{
		// OnRemove uses this cached Animator, so it must not run before Start.
		animator = GetComponent<Animator>();
	}
	
	public void OnRemove()
	{
		animator.Play("Remove");

		this.transform.SetParent(null);
	}

	public void OnRemoveEnd()
	{
		Destroy(this.gameObject);
	}
	
}
