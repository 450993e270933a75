/*
 * Holds the per-tile highlight object gallery scripts toggle.
 */
using UnityEngine;

namespace MITEVIK
{
	public class RGalleryContainer : MonoBehaviour
	{

		#region DATA_MEMBERS

		public GameObject highlight;

		#endregion
	}
}
