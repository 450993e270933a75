/*
 * Keeps one RToppingUICount icon per remaining topping. On each removal it animates and drops the
 * icon whose index equals the manager's new toppingsLeft, so icons leave from the end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RToppingUICounter : MonoBehaviour {
    public MITEVIK.RToppingRemoval manager;
    public List<RToppingUICount> toppingCount;

    private int maxToppings;

	// Use this for initialization
	void Start () {
        maxToppings = manager.toppingsLeft;

        // Appends the children, in hierarchy order, to whatever the list already holds.
        foreach(Transform t in transform)
        {
            RToppingUICount newComp = t.GetComponent<RToppingUICount>();
            toppingCount.Add(newComp);
        }
	}
	
	public void OnRemoveToppingUI()
    {
        // Example: with five icons, toppingsLeft falling from 5 to 4 animates and removes index 4,
        // and the next removal uses index 3, matching the shorter list.
        maxToppings = manager.toppingsLeft;
        toppingCount[maxToppings].OnRemove();
        toppingCount.RemoveAt(maxToppings);
    }
}
