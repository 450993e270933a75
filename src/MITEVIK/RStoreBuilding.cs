/*
 * Hides this store building on start unless saved data marks the store unlocked, creating the
 * shared instance if needed.
 */
using UnityEngine;

namespace MITEVIK
{
    public class RStoreBuilding : RBuilding
    {
        private void Start()
        {
            if (MITEVIK.instance == null)
            {
                MITEVIK.createInstance();
            }

            if (!MITEVIK.instance.data.isStoreUnlocked)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
