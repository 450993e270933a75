/*
 * Hides this building at start while the player data says the first game tutorial is running,
 * creating the shared MITEVIK instance first if none exists.
 */
using UnityEngine;

namespace MITEVIK
{
    public class RArcadeBuilding : RBuilding
    {
        private void Start()
        {
            if (MITEVIK.instance == null)
            {
                MITEVIK.createInstance();
            }

            if (MITEVIK.instance.data.isFirstGameTutorial)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
