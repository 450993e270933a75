/*
 * Runs the shop scene. On wake and after each award it loads the featured-card list and ten-minute
 * switch time kept in RPlayerData, rolling a new list when none is saved or the time has passed,
 * and lists unowned featured cards as gem-priced buttons. playLottery spends the slider's coins on
 * a card, mod or gem pack, and a higher stake removes more owned cards from the card draw. Each
 * reward is held in award, shown by awardItem and destroyed by onTapAwardMessage, which rebuilds
 * the store through initRefresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RStore : RLevel {
	RPlayerData data;

	public GameObject gemAwardPrefab;

	/// <summary>
	/// The one pending reward; the lottery, the purchase flow and the award panel all read and
	/// overwrite it, so only one reward can be pending at a time.
	/// </summary>
	GameObject award;
	/// <summary>
	/// Count of distinct cards drawn for a new inventory; the library needs at least this many
	/// cards outside the previous featured list for the draw loop to finish.
	/// </summary>
	private static int numFeaturedCards = 10;

	[Header ("Display Elements")]
	public Text coins;
	public Text gems;

	public Text sliderFeedback;
	public Text repeatCardFeedback;

	public GameObject itemAwardedUI;
	public GameObject awardObjectPositionHolder;

	public GameObject purchaseCardUI;

	[Header ("Interactable Elements")]
	public Slider slider;

	private float probability;
	/// <summary>
	/// Saved featured names; stays null until a switch time has been saved, which sends
	/// generateNewInventory down its first-run branch.
	/// </summary>
	private List<string> featuredCardList;
	private DateTime nextSwitchDate;
	private bool isSwitchScheduled;


	GameObject[] featuredCards; 

	public GameObject storeContent;
	

	protected override void Awake ()
	{
		base.Awake ();
		// get previous inventory, if any; else, generate a new one and send to RPlayerData instance
		data = RPizzacade.instance.gameData;

		// Order matters: loadStoreData fills featuredCards for populateShopItems, and probability
		// must be set before onSlideHandle reads it.
		loadStoreData (data);
		populateShopItems ();
		updateUI ();

		setSliderValues ();
		probability = getProbabilityRepeatCard ();
		onSlideHandle();
	}

	public void Update() {
		// On release an unaffordable stake snaps back to the coin count, e.g. 80 with 30 coins
		// becomes 30; below 5 coins the slider clamps to its minimum of 5.
		if (Input.GetMouseButtonUp(0) && slider.value > data.coins)
		{
			slider.value = data.coins;
		}
	}

	public void setSliderValues() {
		slider.minValue = 5f;
		slider.maxValue = 100f;
	}

	public void onSlideHandle() {
		if (slider.value > data.coins) {
			sliderFeedback.color = Color.red;
		} else {
			sliderFeedback.color = Color.black;
		}
		sliderFeedback.text = ((int)slider.value).ToString();
		// The shown chance falls linearly to zero at the maximum stake and is truncated to two
		// decimals, e.g. 12.345 at normalizedValue 0.5 gives 6.1725 and shows "6.17%".
		float probabilityDiscount = probability * (1-slider.normalizedValue);
		repeatCardFeedback.text = ((int)(probabilityDiscount * 100) / 100f).ToString() + "%";
	}

	/// <summary>
	/// Removes a slider-sized share of owned cards from a rarity-sorted name list, rolls a tier,
	/// falls back to other tiers when it is empty, and copies a random card from it; with nothing
	/// left it gives a mod or gem pack.
	/// </summary>
	public GameObject getCardWithProbabilityModifiers() {
		string cardName = string.Empty;

		float amountForProbs = slider.value;
		Dictionary<string, List<string>> raritySortedCardList = CardLibrary.getRaritySortedCardList ();
		List<string> playerOwnedCards = data.getOwnedCards ();
		List<string> cardsToExclude = new List<string> ();

		int numOwnedCards = playerOwnedCards.Count;
		// E.g. 7 owned cards at normalizedValue 0.5 gives (int)3.5 = 3 cards to exclude; at the
		// maximum stake all 7.
		int probToExcludeOwned = (int)(numOwnedCards * slider.normalizedValue);

		if (numOwnedCards == probToExcludeOwned) {
			cardsToExclude.AddRange (playerOwnedCards);
		} else {

			for (int ctr = 0; ctr < probToExcludeOwned; ctr++) {
				string cardNameToExclude = playerOwnedCards [UnityEngine.Random.Range (0, numOwnedCards)];

				// Redraws until an unused name comes up; this ends because fewer names are wanted
				// than are owned on this branch.
				while (cardsToExclude.Contains(cardNameToExclude)) {
					cardNameToExclude = playerOwnedCards [UnityEngine.Random.Range (0, numOwnedCards)];
				}

				cardsToExclude.Add (cardNameToExclude);
			}
		}

		foreach (string cardToRemove in cardsToExclude) {
			foreach (string rarityKey in raritySortedCardList.Keys) {
				if (raritySortedCardList [rarityKey].Contains (cardToRemove)) {
					raritySortedCardList [rarityKey].Remove (cardToRemove);
				}
			}

		}

		// Below 0.40 Common, below 0.70 Uncommon, below 0.90 Rare, else Legendary (40/30/20/10
		// percent); each branch then tries the other tiers in a fixed order, e.g. 0.75 with no
		// Rare left falls to Common, then Uncommon, then Legendary.
		float probModified = UnityEngine.Random.Range (0f, 1f);
		// process no probability mods
		List<string> cardTierList = new List<string> ();
		if (probModified < 0.40f) {
			cardTierList = raritySortedCardList ["Common"];
			// either Uncommon, Rare, or Legendary
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Uncommon"];
			}
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Rare"];
			}
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Legendary"];
			}
		} else if (probModified < 0.70f) {
			cardTierList = raritySortedCardList ["Uncommon"];
			// either Common, Rare, or Legendary
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Common"];
			}
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Rare"];
			}
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Legendary"];
			}
		} else if (probModified < 0.9f) {
			cardTierList = raritySortedCardList ["Rare"];
			// either Common, Uncommon, or Legendary
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Common"];
			}
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Uncommon"];
			}
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Legendary"];
			}
		} else {
			cardTierList = raritySortedCardList ["Legendary"];
			// either Rare, Uncommon, or Common
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Rare"];
			}
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Uncommon"];
			}
			if (cardTierList.Count == 0) {
				cardTierList = raritySortedCardList ["Common"];
			}
		}

		// An empty list here means every card was excluded; the fallback is a mod 75% of the time,
		// otherwise a gem pack, and both credit the player data themselves.
		if (cardTierList.Count == 0) {
			// allocate a Mod or gem pack if player already has all cards
			probModified = UnityEngine.Random.Range (0f, 1f);
			if (probModified < 0.75f) {
				award = getModWithProbabilityModifiers ();
			} else {
				award = getGemPackWithProbabilityModifiers ();
			}
		} else {
			int cardRoll = UnityEngine.Random.Range (0, cardTierList.Count);

			cardName = cardTierList [cardRoll];

			award = CardLibrary.getCardGameObjectByName (cardName);
			award = Instantiate (award);
		}
		award.SetActive (true);
		return award;
	}

	public List<string> getRolledList() {
		List<string> rolledList = new List<string> ();

		return rolledList;
	}

	public void onClickTownButton() {
		// load town scene
		Application.LoadLevel ("RMain");
	}

	/// <summary>
	/// Picks a tier with the same 40/30/20/10 split, loads every asset in that tier's Resources
	/// folder and draws one; each folder needs at least one GameObject.
	/// </summary>
	public GameObject getModWithProbabilityModifiers() {
		float probMod = UnityEngine.Random.Range(0f, 1f);

		UnityEngine.Object[] mods;

		// process no probability mods
		if (probMod < 0.40f) {
			// get Common mods
			mods = Resources.LoadAll ("Mod Resources/Mod Library/Common");

		} else if(probMod < 0.70f) {
			// get Uncommon mods
			mods = Resources.LoadAll ("Mod Resources/Mod Library/Uncommon");

		} else if (probMod < 0.90f) {
			// get Rare mods
			mods = Resources.LoadAll ("Mod Resources/Mod Library/Rare");

		} else {
			//get Legendary mods
			mods = Resources.LoadAll ("Mod Resources/Mod Library/Legendary");
		}

		GameObject modFromRoll = (GameObject)mods [UnityEngine.Random.Range (0, mods.Length)];
		// The mod is recorded here, which is why awardItem only records cards.
		data.addMod (modFromRoll.name);

		award = Instantiate (modFromRoll);
		award.GetComponent<MaskableGraphic> ().raycastTarget = false;
		Debug.Log (award.name);

		return award;
	}

	/// <summary>
	/// Grants 1, 3, 5 or 10 gems with 40/30/20/10 percent odds, writes the amount on the prefab's
	/// Layout/Text label and credits the gems at once.
	/// </summary>
	public GameObject getGemPackWithProbabilityModifiers() {
		GameObject gempack = Instantiate (gemAwardPrefab);
		GemPack tmpGemPack = gempack.GetComponent<GemPack> ();
		float probMod = UnityEngine.Random.Range (0f, 1f);
		// roll probabilities & tie a probability with a drop
		if (probMod < 0.40) {
			tmpGemPack.gemsAwarded = 1;
		} else if(probMod < 0.70) {
			tmpGemPack.gemsAwarded = 3;
		} else if (probMod < 0.90) {
			tmpGemPack.gemsAwarded = 5;
		} else {
			tmpGemPack.gemsAwarded = 10;
		}

		RPizzacade.findChildGameObjectByName (
			RPizzacade.findChildGameObjectByName (gempack, "Layout"),
			"Text").GetComponent<Text> ().text = "You got " + tmpGemPack.gemsAwarded + " gems!";
		// gains gems
		data.gems += tmpGemPack.gemsAwarded;
		return gempack;
	}

	// modify gameData's card Dictionary
	public void playLottery() {

		// The stake is truncated before the check and the charge, e.g. a slider at 37.8 with 37
		// coins passes and costs 37; an unaffordable stake does nothing.
		if ((int)slider.value <= data.coins) {
			float probabilityDiscount = 1 - slider.normalizedValue;

			// This local shadows the probability field; it picks the reward type: up to 0.6 a
			// card, below 0.9 a mod, otherwise a gem pack.
			float probability = UnityEngine.Random.Range (0f, 1f);

			data.coins -= (int)slider.value;

		
			if (probability <= 0.6f) {
				award = getCardWithProbabilityModifiers ();

			} else if(probability <0.9f) {
				award = getModWithProbabilityModifiers ();
			}
			else {
				award = getGemPackWithProbabilityModifiers ();
			}
			awardItem ();
		}
	}

	/// <summary>
	/// Sums, over every owned card, its tier weight divided by the tier's size, then converts to a
	/// percent truncated to two decimals; e.g. owning 1 of 4 Rare cards gives 0.20 / 4 = 0.05,
	/// shown as 5.
	/// </summary>
	public float getProbabilityRepeatCard() {
		float avgProbability = 0f;

		// first, get size of current inventory, if its greater than zero
		if (data.cards == null || data.cards.Keys.Count == 0) {
			return avgProbability; 
		}

		List<float> probabilityList = new List<float> ();

		foreach (string rarityKey in data.cards.Keys) {
			foreach (string tempCardName in data.cards[rarityKey]) {
				probabilityList.Add (getProbability (rarityKey, tempCardName));
			}
		}

		foreach (float prob in probabilityList) {
			avgProbability += prob;
		}

		avgProbability = (int)(avgProbability * 10000) / 100f;

		return avgProbability;
	}

	public float getProbability(string tRarity, string tName) {
		float tmpProb = 0;
		float consProb = 1f / CardLibrary.countCardsInRarity (tRarity);

		switch (tRarity) {
		case "Common":
			tmpProb = 0.40f;
			break;
		case "Uncommon":
			tmpProb = 0.30f;
			break;
		case "Rare":
			tmpProb = 0.20f;
			break;
		case "Legendary":
			tmpProb = 0.10f;
			break;
		}

		return tmpProb * consProb;
	}

	public void updateUI() {
		// update currency
		coins.text = data.coins.ToString();
		gems.text = data.gems.ToString ();
	}

	public void populateShopItems() {
		// destroy all current shop items
		List<GameObject> itemsToDestroy = new List<GameObject> ();
		foreach(Transform child in storeContent.transform) {
			itemsToDestroy.Add (child.gameObject);
		}
		itemsToDestroy.ForEach (delegate(GameObject child) {
			Destroy(child);
		});

		// Featured cards the player already owns are left out of the shop, and their copies destroyed.
		for (int ctr = 0; ctr < featuredCards.Length; ctr++) {
			GameObject itemToAdd = Instantiate (featuredCards [ctr]);
			itemToAdd.SetActive (true);

			if (!data.hasCard (featuredCards [ctr].name)) {
				if (itemToAdd.GetComponentInChildren<Animator> () != null) {
					// Animation stays off in the listing; awardItem turns it back on once the card
					// is won.
					itemToAdd.GetComponentInChildren<Animator> ().enabled = false;
				}
				itemToAdd.transform.localScale = new Vector3 (0.4f, 0.4f, 0.4f);
				itemToAdd.transform.SetParent (storeContent.transform, false);

				Button tmpButton = itemToAdd.AddComponent<Button> ();

				formatToBuy (itemToAdd, tmpButton);
			} else {
				Destroy (itemToAdd);
			}
		}
	}

	public void selectItemToPurchase(GameObject tToBuy) {
		// Needs an RItem on the item; nothing happens when its gem cost exceeds the player's gems,
		// and no gems are taken until confirmation.
		if (tToBuy.GetComponent<RItem> ().gemCost <= data.gems) { // if player can afford it
			// instantiate a copy as the pending award
			award = Instantiate(tToBuy);
			purchaseCardUI.SetActive(true);
		}
	}

	public void onConfirmPurchase() {
		purchaseCardUI.SetActive (false);
		// A purchased copy of a listed "Dragon(Clone)" is named "Dragon(Clone)(Clone)"; cutting at
		// the first suffix gives "Dragon", and a fresh library card replaces the copy.
		GameObject newAward = CardLibrary.getCardByName(
			award.name.Substring(0, award.name.IndexOf("(Clone)"))
		);
		Destroy(award);
		// The cost is read from the library card, and affordability was checked only when the item
		// was selected.
		data.gems -= newAward.GetComponent<RItem> ().gemCost;
		award = Instantiate(newAward);
		award.SetActive (true);
		awardItem ();
	}

	public void onCancelPurchase() {
		purchaseCardUI.SetActive (false);
		Destroy (award);
	}

	public void formatToBuy(GameObject tToBuy, Button tButton) {
		tButton.onClick.AddListener (() => selectItemToPurchase(tToBuy));

		GameObject cardLayout = RPizzacade.findChildGameObjectByName (tToBuy, "Layout");
		MaskableGraphic tmpImage = RPizzacade.findChildGameObjectByName (cardLayout, "Outline").GetComponent<MaskableGraphic> ();

		tButton.targetGraphic = tmpImage;
		tmpImage.raycastTarget = true;
	}

	public GameObject[] loadCards(List<string> tList) {
		GameObject[] cards = new GameObject[0];
		return cards;
	}

	// get previous inventory, and replace cards player owns with other random ones
	public GameObject[] generateOldInventory(List<string> tList) {
		// tList is changed in place; from loadShopInventory it is the same List object as
		// data.featuredCardList, so owned names leave the saved list too.
		List<string> toReplace = new List<string> ();
		foreach(string cardName in tList) {
			if (data.hasCard (cardName)) {
				toReplace.Add (cardName);
			}
		}

		foreach (string cardName in toReplace) {
			tList.Remove (cardName);
		}
			
		List<GameObject> tCards = new List<GameObject> ();
		foreach(string cardName in tList) {
			tCards.Add(CardLibrary.getCardByName(cardName));
		}

		return tCards.ToArray();
	}

	// given size, get a new inventory
	public GameObject[] generateNewInventory(List<string> tCurrentlyFeatured = null) {
		List<string> tList = new List<string> ();
		List<GameObject> tCards = new List<GameObject> ();

		// is this the first run?
		if (tCurrentlyFeatured == null) {
			GameObject tCard = CardLibrary.getRandomCard ();
			List<string> tReRolls = new List<string> ();

			for (int ctr = 0; ctr < numFeaturedCards; ctr++) {
				while (tReRolls.Contains (tCard.name)) {
					tCard = CardLibrary.getRandomCard ();
				}
				tCards.Add (tCard);
				tList.Add (tCard.name);
				tReRolls.Add (tCard.name);
			}
		} else {
			GameObject tCard = CardLibrary.getRandomCard ();
			List<string> tReRolls = new List<string> ();

			for (int ctr = 0; ctr < numFeaturedCards; ctr++) {
				while (tCurrentlyFeatured.Contains (tCard.name) || tReRolls.Contains (tCard.name)) {
					tCard = CardLibrary.getRandomCard ();
				}
				tCards.Add (tCard);
				tList.Add (tCard.name);
				tReRolls.Add (tCard.name);
			}
		}

		// Only the player data gets the new names; the featuredCardList field is refilled from it
		// on the next loadStoreData.
		RPizzacade.instance.gameData.featuredCardList = tList;
		return tCards.ToArray();
	}

	public void registerInventorySwitch() {
		// add 10 min timer
		nextSwitchDate = DateTime.Now.AddMinutes (10);
		// save it into the game data
		RPizzacade.instance.gameData.nextSwitchDate = nextSwitchDate;
	}

	public void loadStoreData(RPlayerData tData) {
		// if deserialized, get currently stored shopItems; else, null
		if (tData.nextSwitchDate != DateTime.MinValue) {
			isSwitchScheduled = true;
			nextSwitchDate = tData.nextSwitchDate;
			featuredCardList = tData.featuredCardList;
		}

		// No schedule: new inventory from a null list and a new timer. Time reached: new inventory
		// avoiding the previous names and a new timer. Otherwise: the saved list minus owned
		// cards.
		if (!isSwitchScheduled) {
			loadShopInventory (true);
			registerInventorySwitch ();
		} else if (DateTime.Now.CompareTo (nextSwitchDate) >= 0) {
				loadShopInventory (true);
				registerInventorySwitch ();
		} else {
			loadShopInventory ();
		}
	}

	public void loadShopInventory(bool tisNewInventory = false) {
		if (tisNewInventory) { // generate new, random cards...
			featuredCards = generateNewInventory (featuredCardList);
		} else { // else, create from an array of the given card name list
			featuredCards = generateOldInventory (featuredCardList);
		}
	}

	/// <summary>
	/// Closes the award panel and rebuilds the store, which drops newly owned cards from the
	/// listing and refreshes the currency text.
	/// </summary>
	public void onTapAwardMessage() {
		Debug.Log (award.gameObject.name);
		Destroy (award.gameObject);
		award = null;

		itemAwardedUI.SetActive (false);
		initRefresh ();
	}

	public void awardItem() {
		// Only cards are recorded here, under their rarity, with the name cut at the last
		// "(Clone)", e.g. "Dragon(Clone)" becomes "Dragon"; a name without the suffix is kept
		// whole.
		if (award.GetComponent<Card> () != null) {
			Card tmpCard = award.GetComponent<Card> ();
			data.addCard (tmpCard.rarity.ToString (),
				award.name.Substring(0,
					(award.name.LastIndexOf ("(Clone)") == -1 ?
						award.name.Length : award.name.LastIndexOf ("(Clone)"))
				));
			// turn animator back on
			if (award.GetComponentInChildren<Animator> () != null) {
				award.GetComponentInChildren<Animator> ().enabled = true;
			}
		} // else, mods will already be added

		Debug.Log (award.name + " added to user inventory!");

		// activate itemAwarded UI
		itemAwardedUI.SetActive (true);
		// remove the buy event
		Destroy(award.GetComponent<Button>());
		// then transfer it to the correct place
		award.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
		// SetParent with worldPositionStays false keeps these local values, so the award sits at
		// the holder's origin at 0.7 scale.
		award.transform.localPosition = Vector3.zero;
		award.transform.SetParent (awardObjectPositionHolder.transform, false);
	}

	/// <summary>
	/// Repeats Awake's setup; loadStoreData may roll a new inventory here if the switch time has
	/// passed.
	/// </summary>
	public void initRefresh() {
		loadStoreData (data);
		updateUI ();
		populateShopItems ();

		setSliderValues ();
		probability = getProbabilityRepeatCard ();
		onSlideHandle();
	}
}
