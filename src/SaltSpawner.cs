/*
 * Holds inspector lists of spawn points and salt kernel objects; Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaltSpawner : MonoBehaviour {


    public List<Transform> spawnPosition;
    public List<GameObject> saltKernels;

    void Start ()
    {
		
	}
	
	
}
