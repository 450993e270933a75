/*
 * One slice of bread in the PBJ game. Each spread has a coin-flip chance of already being applied
 * when the slice starts.
 */
using UnityEngine;

public class PBJBread : MonoBehaviour {

    public bool isInPosition = false;
    public bool isJellied = false;
    public bool isPeanutButtered = false;

    public SpriteRenderer peanutButter1;
    public SpriteRenderer peanutButter2;
    public SpriteRenderer jelly1;
    public SpriteRenderer jelly2;
    public Animator animator;

    void Start ()
    {
        InitBread();
    }

    void InitBread ()
    {
        // Random.Range with integers excludes its upper bound, so this returns 0 or 1, which gives
        // a 50% chance.
        if (Random.Range(0, 2) > 0)
        {
            isJellied = true;
            jelly1.gameObject.SetActive(true);
        }
        if (Random.Range(0, 2) > 0)
        {
            isPeanutButtered = true;
            peanutButter1.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Until this sets isInPosition, PBJCrossFire ignores squirts on this slice and will not move
    /// on to the next one.
    /// </summary>
    public void SetInPosition() {
        isInPosition = true;
    }
}
