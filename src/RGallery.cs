/*
 * Shows the player's card collection. On wake it takes player data from the shared RPizzacade
 * instance, clears galleryContent and adds a small copy of every library card, blacking out
 * unowned ones and making owned ones buttons. Pressing an owned card calls viewCard, which shows a
 * full-size copy under cardView, or removes that copy when the same card is pressed again.
 * testText gathers debug messages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RGallery : MonoBehaviour {
	public RPlayerData data;
	public GameObject galleryContent;
	public GameObject currentCard;
	public Canvas canvas;
	public GameObject cardView;

	public Text testText;

	// Use this for initialization
	void Awake ()
	{
		// RPizzacade.instance must already hold gameData here, since populateUI checks ownership
		// against it.
		data = RPizzacade.instance.gameData;
		populateUI ();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.touchCount == 3) {
			testText.text += "\nDebug is responsive.";
		}
		if (Input.touchCount == 4) {
			testText.text = "Text feedback reset.";
		}
	
	}

	public void toTown() {

		Application.LoadLevel("RMain");
	}


	void populateUI() {
		// Children are gathered first and destroyed afterwards, so the transform is not altered
		// while it is enumerated.
		List<GameObject> itemsToDestroy = new List<GameObject> ();
		foreach(Transform child in galleryContent.transform) {
			itemsToDestroy.Add (child.gameObject);
		}
		itemsToDestroy.ForEach (delegate(GameObject child) {
			Destroy(child);
		});

		Object[] tmpCardlibrary = CardLibrary.getAllCards ();
		for (int ctr = 0; ctr < tmpCardlibrary.Length; ctr++) {
			GameObject cardToAdd = Instantiate (tmpCardlibrary [ctr] as GameObject) as GameObject;
			cardToAdd.SetActive (true);
			cardToAdd.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
			cardToAdd.transform.SetParent (galleryContent.transform, false);
			// Instantiated copies are named like "Dragon(Clone)", so the suffix is cut to look up
			// "Dragon" in the player data.
			if(!data.hasCard(cardToAdd.name.Substring(0, cardToAdd.name.IndexOf("(Clone)")))) {
				setMysteryCard(cardToAdd);
			} else {
				Button tmpButton = cardToAdd.AddComponent<Button> ();
				formatToView (cardToAdd, tmpButton);
			}
		}
	}

	public void viewCard(GameObject tCard) {
		testText.text += "\n" + tCard.name + " button HI DANA OMG pressed! So, what's the problem here?";

		bool isSameCard = false;
		if (currentCard != null) {
			testText.text += ("\nCurrent card name: " + currentCard.name);
			int endIndex = currentCard.name.Length;
			int indexOfClone = currentCard.name.IndexOf ("(Clone)");
			// The first "(Clone)" is cut, so an enlarged copy named "Dragon(Clone)(Clone)" and its
			// gallery card "Dragon(Clone)" both give "Dragon".
			string currentCardName = currentCard.name.Substring (0, indexOfClone == -1 ? endIndex : indexOfClone);

			endIndex = tCard.name.Length;
			indexOfClone = tCard.name.IndexOf ("(Clone)");
			string selectedCardName = tCard.name.Substring(0, indexOfClone == -1 ? endIndex : indexOfClone);
			Debug.Log (currentCardName);
			Debug.Log (selectedCardName);
			isSameCard = currentCardName == selectedCardName;
		} else {
			testText.text += ("\nCurrent card name: " + (currentCard == null));
		}

		if (!isSameCard) {
			if (currentCard != null) {
				Destroy (currentCard);
			}
			testText.text += "\nInstantiating the card...";
			// Runtime AddListener listeners are not copied, so formatToView adds a fresh one;
			// tapping the enlarged copy passes the copy itself, which closes the view.
			currentCard = Instantiate (tCard);
			testText.text += "\n";
			currentCard.transform.position = Vector3.zero;
			currentCard.transform.SetParent (cardView.transform, false);

			// update size
			currentCard.transform.localScale = Vector3.one;

			formatToView (currentCard, currentCard.GetComponent<Button>());
		} else {
			// Pressing the shown card again destroys it; Unity then treats currentCard as null, so
			// the next press shows it anew.
			Destroy(currentCard.gameObject);
		}
	}

	public void formatToView(GameObject tTarget, Button tButton) {
		testText.text += "\n" + tTarget.name + " being formatted as button.";
		MaskableGraphic tmpImage = (RPizzacade.findChildGameObjectByName (RPizzacade.findChildGameObjectByName (tTarget, "Layout"), "Outline")).GetComponent<MaskableGraphic> ();
		tmpImage.raycastTarget = true;

		tButton.onClick.AddListener (() => viewCard(tTarget));
		tButton.targetGraphic = tmpImage;
	}

	public void setMysteryCard(GameObject tCard) {
		// Every active graphic in the card, root included, is painted black, leaving only a
		// silhouette.
		MaskableGraphic[] graphics = tCard.GetComponentsInChildren<MaskableGraphic> ();

		foreach (MaskableGraphic graphic in graphics) {
			graphic.color = Color.black;
		}

	}
}
