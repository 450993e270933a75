/*
 * Marks an object that catches food: SkyDiversFood matches against its targetFoodType, and Start
 * collects the direct children of endPositions into endPos.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkyDiversFoodCatcher : MonoBehaviour
{

    #region VARIABLES
    public MITEVIK.SkyDivers gameManager;
    public FoodType targetFoodType;
    public GameObject endPositions;

    public List<Transform> endPos = new List<Transform>();

    #endregion
    #region METHODS
    // Use this for initialization
    void Start()
    {
        foreach (Transform item in endPositions.transform)
        {
            endPos.Add(item);
        }
    }
    #endregion
}
