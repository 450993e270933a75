using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places salt pieces at child points of spawnPositionMaster, under spawnableParent.
/// </summary>
public class ShakerManager : MonoBehaviour {

    //possible salt positions                       
    public int numberToSpawn;
    public Transform spawnableParent;
    public Transform spawnPositionMaster;
    public List<GameObject> spawnables;
    public List<Transform> spawnPosition;


    void Start()
    {
        // Clamps numberToSpawn to the number of spawn points, so GetChild(i) stays in range.
        if (numberToSpawn >= spawnPositionMaster.childCount)
        { numberToSpawn = spawnPositionMaster.childCount; }
    }
    /// <summary>
    /// Spawns one random spawnable at each of the first numberToSpawn points. spawnPosition is
    /// cleared first, so a second call spawns at each point once again.
    /// </summary>
    public void SpawnSalt()
    {
        spawnPosition.Clear();
        for (int i = numberToSpawn - 1; i >= 0; i--)
        {
            spawnPosition.Add(spawnPositionMaster.GetChild(i).transform);
        }


        for (int i = spawnPosition.Count - 1; i >= 0; i--)
        {

            GameObject saltKernel = Instantiate(spawnables[UnityEngine.Random.Range(0, spawnables.Count)], spawnPosition[i].position, Quaternion.identity) as GameObject;
            saltKernel.transform.SetParent(spawnableParent);
        }



    }
}
