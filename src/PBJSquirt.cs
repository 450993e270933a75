/*
 * A squirt that reports a hit to the PBJCrossFire instance that spawned it, as jelly or as peanut
 * butter.
 */
using UnityEngine;

public class PBJSquirt : MonoBehaviour {

    public bool isJelly;
    public MITEVIK.PBJCrossFire gameManager;
    
    public void CheckSquirtAction()
    {
        if (isJelly)
        { gameManager.CheckJelly(); } 
        else 
        { gameManager.CheckPB(); }
    }

    public void DestroySelf() {
        Destroy(this.gameObject);
    }
}
