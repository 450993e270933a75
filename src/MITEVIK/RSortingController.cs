/*
 * Holds a sorting layer name and order for other components.
 */
using UnityEngine;

namespace MITEVIK
{
public class RSortingController : MonoBehaviour {

		public string sortingLayerName;
		public int sortingLayerOrder;
}
}
