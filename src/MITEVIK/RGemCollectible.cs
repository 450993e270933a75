/*
 * Holds one TextMeshPro reference, gemText, for other code to fill.
 */
using UnityEngine;
using TMPro;



namespace MITEVIK
{
	public class RGemCollectible : MonoBehaviour 
	{
		public TextMeshPro gemText;
	}
}
