/*
 * Sets sr's sorting order to targetOrder when LayerReOrder is called.
 */
using UnityEngine;

public class SlendrLayerTrigger : MonoBehaviour
{
    public SpriteRenderer sr;
    public int targetOrder;

    public void LayerReOrder()
    {
        sr.sortingOrder = targetOrder;
    }

}
