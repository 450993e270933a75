/*
 * Plays the OnToppingRemove state on its animator when told of a removal, and destroys its own
 * object from OnDestroy.
 */
using UnityEngine;

public class RToppingUICount : MonoBehaviour
{
    public Animator animator;

    public void OnRemove()
    {
        animator.Play("OnToppingRemove");
    }

    public void OnDestroy()
    {
        Destroy(gameObject);
    }
}
