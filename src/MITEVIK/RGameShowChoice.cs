/*
 * Holds the label, check mark and animator of one RGameShow answer slot.
 */
using UnityEngine;
using TMPro;

namespace MITEVIK
{
	public class RGameShowChoice : MonoBehaviour 
	{
		public TextMeshPro choiceText;
		public GameObject checkMark;
		public Animator anim;

	}

}
