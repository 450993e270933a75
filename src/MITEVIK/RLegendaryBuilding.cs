/*
 * Hides this building unless its card key is in the inventory, and plays introduce the first time
 * the key is seen, recording it in alreadyIntroduced.
 */
using UnityEngine;

namespace MITEVIK
{
	public class RLegendaryBuilding : RBuilding
	{
		public string cardKey;

		private void Start ()
		{
			if (MITEVIK.instance == null)
			{
				MITEVIK.createInstance();
			}

			if (string.IsNullOrEmpty(cardKey) )
			{
				// With no key set, the object's name serves as the key.
				cardKey = gameObject.name;
			}

			if (!MITEVIK.instance.data.inventory.ContainsKey(cardKey))
			{
				gameObject.SetActive(false);
			}
			else
			{
				if (!MITEVIK.instance.data.alreadyIntroduced.Contains(cardKey))
				{
					MITEVIK.instance.data.alreadyIntroduced.Add(cardKey);
					StartCoroutine(introduce());
				}

			}
		}
	}
}
