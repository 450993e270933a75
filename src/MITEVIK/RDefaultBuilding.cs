/*
 * Shows this building only once more than intKey cards are unlocked; for example, intKey 2 needs
 * 3. The introduction plays only the first time, and intKey is recorded in the player data so
 * later loads just show the building.
 */
using UnityEngine;

namespace MITEVIK
{
    public class RDefaultBuilding : RBuilding
    {
        public int intKey;

        void Start()
        {
            if (MITEVIK.instance == null)
            {
                MITEVIK.createInstance();
            }

            if (MITEVIK.instance.data.numCardsUnlocked <= intKey)
            {
                gameObject.SetActive(false);
            }
            else if (!MITEVIK.instance.data.alreadyIntroducedDefaultBuildings.Contains(intKey))
            {
                MITEVIK.instance.data.alreadyIntroducedDefaultBuildings.Add(intKey);
                StartCoroutine(introduce());
            }
        }
    }
}
