/*
 * Stores an item's rarity and its gem price, which defaults to 10.
 */
using UnityEngine;

public class RItem : MonoBehaviour {

	public Rarity rarity;
	public int gemCost = 10;
}
