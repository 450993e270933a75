/*
 * Hides this building at startup unless shared data marks the gallery unlocked, creating the
 * singleton first when missing.
 */
using UnityEngine;

namespace MITEVIK
{
	public class RGalleryBuilding : RBuilding
	{

		#region DATA_MEMBERS

		#endregion

		// Use this for initialization
		void Start()
        {
            if (MITEVIK.instance == null)
                MITEVIK.createInstance();

            if (!MITEVIK.instance.data.isGalleryUnlocked)
                this.gameObject.SetActive(false);

        }
    }
}
