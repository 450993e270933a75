/*
 * An empty component with no fields or behavior of its own.
 */
using UnityEngine;

namespace PriroVan
{
	public class ResolutionGates : MonoBehaviour
	{

	}
}
