/*
 * Shows and hides a shared loading screen and awards collectible cards, reading all shared state
 * through MITEVIK.instance. Awake calls createInstance when no instance exists yet, so the later
 * methods expect it to be set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

namespace MITEVIK
{
	public class RCynoro:MonoBehaviour
	{
		private void Awake()
		{
			if(MITEVIK.instance == null)
			{
				MITEVIK.createInstance();
			}
			MITEVIK.instance.loadingScreen.SetActive(false);
		}

		public void startLoadGame()
		{
			this.StartCoroutine(this.loadGame());
		}

		public IEnumerator loadGame()
		{
			MITEVIK.instance.loadingScreen.SetActive(true);
			// Waiting one frame lets the loading screen render before the synchronous scene load
			// blocks.
			yield return null;
			SceneManager.LoadScene("RGame");
		}

		public void awardCard(string tCardName)
		{
			Debug.Log("we have card? " + MITEVIK.instance.data.inventory.ContainsKey(tCardName));
			//retreive the specific gameobject
			GameObject _gameObject = GameObject.Instantiate(MITEVIK.instance.collectibleLibrary.getCardByName(tCardName).gameObject);
			normalize(_gameObject);
			RCollectible _collectible = _gameObject.GetComponent<RCollectible>();
			//check if the user has already received the card previously
			if(MITEVIK.instance.data.inventory.ContainsKey(tCardName))
			{
				Debug.Log("we have the card already");
				//if so award with duplicate animation
				_collectible.awardDuplicate(Vector3.zero);
			}
			else
			{
				Debug.Log("dont have card, adding it to the data!");
				//if not, award as a new card
				_collectible.awardNewCard(Vector3.zero);
			}

			// Recording the card only after the inventory check means a first award plays the
			// new-card animation and later ones play the duplicate animation.
			MITEVIK.instance.data.addCard(tCardName);
		}

		public void normalize(GameObject tGO)
		{
			tGO.transform.localPosition = Vector3.zero;
			// Cards are shown at half their prefab scale.
			tGO.transform.localScale = Vector3.one * 0.5f;
		}
	}
}
