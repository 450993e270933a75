/*
 * Lets other code set one sprite's draw order by passing the sortingOrder integer.
 */
using UnityEngine;

public class HydrateSortingLayer : MonoBehaviour{

    public SpriteRenderer targetSprite;
    public void SetLayerPosition(int layerInt)
    {
        targetSprite.sortingOrder = layerInt;
    }
}
