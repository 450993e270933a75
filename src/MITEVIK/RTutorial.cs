/*
 * Runs scripted tutorial conversations as coroutines. Each coroutine types a line one character at
 * a time with a click sound, waits until the screen is released, then waits for a fresh tap before
 * moving to the next line. Update is the other half of that handshake: while a line is typing, a
 * held touch or a click turns on quickScroll; once tapForNextLine is set, a tap clears it. The
 * store coroutines stop at fixed line indexes to hide the box and wait for the player to reach a
 * given view or finish a purchase, and save-data flags limit the coin and gem gifts to one each.
 * Most coroutines end by hiding the box, updating save flags and, in some, sending a
 * tutorial-complete tracking event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace MITEVIK 
{
	public class RTutorial : MonoBehaviour 
	{

		//outside tutorial fields
		public Richard richard;
		public string[] firstTutorialDialogue;
		public string[] storeTutorialDialogue;

		//inside store tutorial fields
		public Animator anim;
		public AudioSource bgmSource;
		public AudioSource sfxSource;
		public Text tutorialText;

		public string[] storeTutorialDialogueInStore;
		public string[] storeTutorialDialoguePartTwo;
		public string[] galleryTutorialDialogue;
		public string[] galleryTutorialDialogueInGallery;

		public string[] modTutorialDialogue;
		public string[] dykTutorialDialogue;

		/// <summary>
		/// Rewritten by Update on every frame while no line is awaiting a tap. When true, the
		/// per-character delay is multiplied by 0.001.
		/// </summary>
		public bool quickScroll;
		/// <summary>
		/// Handshake flag: a coroutine sets it true after typing a line and spins until Update sets
		/// it false on a tap.
		/// </summary>
		public bool tapForNextLine;

		private GameObject storeTutorialCardDisplay;




		/// <summary>
		/// Store buttons stay disabled for the whole run and are only enabled again after the final
		/// line. If the dialogue array is shorter than an index below, that step never runs.
		/// </summary>
		public IEnumerator storeTutorialInStore(RStore2 tStore)
		{
			MITEVIK.instance.bgm.Stop ();
			gameObject.SetActive (true);

			tStore.tutorialObject.SetActive (true);

			tStore.disableAllButtons ();


			anim.Play("Show");
			
			
			for (int i = 0; i < storeTutorialDialogueInStore.Length; i++)
			{
				string s = storeTutorialDialogueInStore[i];
				                
				// Hides the box and enables only the lottery button and its hint. The loop then
				// polls every frame until view 3 is active, so the player's own navigation is what
				// moves the script on.
				if (i == 2)
				{
					
					//hide the dialogue for user to access extra button
					anim.Play("Hide");
					tStore.toLotteryButton.enabled = true;
					tStore.tutorialToLottery.SetActive (true);

					//yield until the user navigates to the lottery screen
					while (!tStore.views[3].activeSelf)
					{
						yield return null;
					}
					
					tStore.toLotteryButton.enabled = false;
					tStore.tutorialToLottery.SetActive(false);

					anim.Play("Show");
					yield return new WaitForSeconds(0.208f);
				}
				
				if (i == 3)
				{
					// Gives 500 coins only if receivedCoins is false, then sets the flag. When the
					// tutorial is replayed, the line text is swapped for a reminder instead of
					// paying out again.
					if (MITEVIK.instance.data.receivedCoins)
					{
						s = "You've got coins, why don't you give that nice, cheap red one a try?";
					}
					else
					{
						MITEVIK.instance.wallet.incrementCoins(500);
						MITEVIK.instance.data.receivedCoins = true;
					}
				}
				
				if (i == 4)
				{
					// If a machine was already bought, the line is replaced and the completion
					// flag is set, so the wait loop below falls through at once. Otherwise the box
					// hides and the loop waits for RStore2 to set that flag. The button and hint
					// are enabled in both cases.
					if (MITEVIK.instance.data.boughtLottery)
					{
						s = "Oh, you've got one already!";
						tStore.isTutorialMachinePurchaseComplete = true;
					}
					else
					{
						anim.Play("Hide");
					}
					
					tStore.commonLotteryButton.enabled = true;
					tStore.tutorialLotterySelect.SetActive (true);
					
					while (!tStore.isTutorialMachinePurchaseComplete)
					{
						yield return null;
					}
					
					MITEVIK.instance.data.boughtLottery = true;
					
					//go back to the lottery select screen
					tStore.commonLotteryButton.enabled = false;
					tStore.tutorialLotterySelect.SetActive (false);
					
					anim.Play("Show");
					yield return new WaitForSeconds(0.208f);
				}
				
				//par cel--begin------------------------
				if (i == 6)
				{
					//store tutorial card display
					storeTutorialCardDisplay = (GameObject) Instantiate(MITEVIK.instance.collectibleLibrary.getCardByName("Almond").gameObject);
					// Moves the card and all of its children onto the "Resolutions" layer, then
					// sets it to half scale, 40 units below the origin.
					tStore.setLayerRecursively(storeTutorialCardDisplay, LayerMask.NameToLayer("Resolutions"));
					storeTutorialCardDisplay.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
					storeTutorialCardDisplay.transform.localPosition = new Vector3(0,-40,0);
					
					// The card lines use centred, best-fit text. Step 10 restores left alignment,
					// black text and fixed sizing.
					tutorialText.alignment = TextAnchor.MiddleCenter;
					tutorialText.resizeTextForBestFit = true;
					// Color takes channels from 0 to 1, so each 0–255 value is divided by 255; for
					// example, 159/255 ≈ 0.62.
					tutorialText.color = new Color(159.0f/255.0f,153.0f/255.0f,132.0f/255.0f);
					
				}
				
				if (i == 7)
				{
					// Relies on step 6 having created a card. Destroying the old card before
					// creating the next keeps only one on screen.
					Destroy (storeTutorialCardDisplay.gameObject);
					
					storeTutorialCardDisplay = (GameObject) Instantiate(MITEVIK.instance.collectibleLibrary.getCardByName("Steamed Broccoli").gameObject);
					tStore.setLayerRecursively(storeTutorialCardDisplay, LayerMask.NameToLayer("Resolutions"));
					storeTutorialCardDisplay.transform.localPosition = new Vector3(0,-40,0);
					storeTutorialCardDisplay.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
					
					tutorialText.color = new Color(98.0f/255.0f,153.0f/255.0f,42.0f/255.0f);
					
				}
				
				if (i == 8)
				{
					Destroy (storeTutorialCardDisplay.gameObject);
					
					storeTutorialCardDisplay = (GameObject) Instantiate(MITEVIK.instance.collectibleLibrary.getCardByName("Almond Ninja").gameObject);
					tStore.setLayerRecursively(storeTutorialCardDisplay, LayerMask.NameToLayer("Resolutions"));
					storeTutorialCardDisplay.transform.localPosition = new Vector3(0,-40,0);
					storeTutorialCardDisplay.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
					
					tutorialText.color = new Color(174.0f/255.0f,111.0f/255.0f,193.0f/255.0f);
					
				}
				
				if (i == 9)
				{
					Destroy (storeTutorialCardDisplay.gameObject);
					
					storeTutorialCardDisplay = (GameObject) Instantiate(MITEVIK.instance.collectibleLibrary.getCardByName("Broccoli Boys").gameObject);
					tStore.setLayerRecursively(storeTutorialCardDisplay, LayerMask.NameToLayer("Resolutions"));
					storeTutorialCardDisplay.transform.localPosition = new Vector3(0,-40,0);
					storeTutorialCardDisplay.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
					
					tutorialText.color = new Color(253.0f/255.0f,187.0f/255.0f,48.0f/255.0f);
				}
				
				if (i == 10)
				{
					// Clears the last card and returns the text to the normal dialogue style for
					// the remaining lines.
					Destroy (storeTutorialCardDisplay.gameObject);
				
					tutorialText.alignment = TextAnchor.MiddleLeft;
					tutorialText.color = Color.black;
					tutorialText.resizeTextForBestFit = false;
				}
				//par cel--end--------------------------

				
				if (i == 12)
				{
					//hide the dialogue for user to access extra button
					anim.Play("Hide");
					// Same hide-and-wait pattern as step 2, but only the back button is offered,
					// and the script waits for view 0.
					tStore.backButton.SetActive(true);
					
					while (!tStore.views[0].activeSelf)
					{
						yield return null;
					}
					
					tStore.backButton.SetActive(false);
					
					anim.Play("Show");
					yield return new WaitForSeconds(0.208f);
				}
				
				if (i == 13)
				{
					//hide the dialogue for user to access extra button
					anim.Play("Hide");
					// Step 13 waits for view 1, reached through the gem store button.
					tStore.toGemStoreButton.enabled = true;
					tStore.tutorialToGems.SetActive (true);

					while (!tStore.views[1].activeSelf)
					{
					

                    yield return null;
					}
					
					tStore.tutorialToGems.SetActive (false);
					tStore.toGemStoreButton.enabled = false;
					
					anim.Play("Show");
					yield return new WaitForSeconds(0.208f);
				}
				
				if (i == 14)
				{
					// Gives 35 gems once, using the receivedGems flag in the same way the coin
					// step uses receivedCoins.
					if (MITEVIK.instance.data.receivedGems)
					{
						s = "You've already gotten a few from me, haven't you?";
					}
					else
					{
						MITEVIK.instance.wallet.incrementGems(35);
						MITEVIK.instance.data.receivedGems = true;
					}
				}
				
				if (i == 16)
				{
					//hide the dialogue for user to access extra button
					anim.Play("Hide");
					
					// Back to view 0 again before the vendor step.
					tStore.backButton.SetActive(true);
					while (!tStore.views[0].activeSelf)
					{
						yield return null;
					}
					
					tStore.backButton.SetActive(false);
					
					anim.Play("Show");
					yield return new WaitForSeconds(0.208f);
				}
				
				if (i == 17)
				{
					//hide the dialogue for user to access extra button
					anim.Play("Hide");
					
					// Waits for view 2, reached through the vendor button.
					tStore.toVendorButton.enabled = true;
					tStore.tutorialToVendor.SetActive(true);
					
					while (!tStore.views[2].activeSelf)
					{
						yield return null;
					}
					
					tStore.toVendorButton.enabled = false;
					tStore.tutorialToVendor.SetActive(false);
					
					anim.Play("Show");
					yield return new WaitForSeconds(0.208f);
				}
				
				if (i == 19)
				{
					// Mirrors step 4 for the vendor: a prior purchase skips the wait, otherwise
					// the script waits for isTutorialVendorPurchaseComplete.
					if (MITEVIK.instance.data.boughtVendor)
					{
						s = "...oh, you already got that.";
						tStore.isTutorialVendorPurchaseComplete = true;
					}
					else
					{
						anim.Play("Hide");
					}
					
					tStore.vendorPurchaseSlot.enabled = true;
					tStore.tutorialVendorSelect.SetActive(true);
					
					while (!tStore.isTutorialVendorPurchaseComplete)
					{
						yield return null;
					}
					
					MITEVIK.instance.data.boughtVendor = true;
					
					tStore.tutorialVendorSelect.SetActive(false);
					tStore.vendorPurchaseSlot.enabled = false;
					
					anim.Play("Show");
					yield return new WaitForSeconds(0.208f);
				}
				
				// Typing starts from an empty box after a 0.2 s pause, which keeps consecutive
				// lines visibly separate.
				tutorialText.text = string.Empty;
				yield return new WaitForSeconds(0.2f);
				
				char[] tempCharArray = s.ToCharArray();
				foreach (char c in tempCharArray)
				{
					// The base delay is 0.035 s per character. Punctuation multiplies it by 4 to
					// 0.14 s, and quick scroll multiplies that by 0.001 to 0.00014 s.
					// WaitForSeconds cannot resume before the next frame, so quick scroll types
					// about one character per frame.
					float tempDelay = 0.035f;
					if (c == '!' || c == '.' || c == ',' || c == '?')
					{
						tempDelay *= 4;
					}
					
					if (quickScroll)
					{
						tempDelay *= 0.001f;
					}
					
					tutorialText.text += c;
					
					// Plays the source's own clip once per character, so long lines produce many
					// overlapping clicks.
					sfxSource.PlayOneShot(sfxSource.clip);
					yield return new WaitForSeconds(tempDelay);
				}
				
				// Waits for every finger to lift first. Otherwise the touch held to speed up
				// typing would count as the advance tap as soon as tapForNextLine turned true.
				while (Input.touchCount != 0)
				{
					yield return null;
				}
				
				tapForNextLine = true;
				
				while (tapForNextLine)
				{
					yield return null;
				}
			}
			
			//end tutorial
			anim.Play("Hide");
			yield return new WaitForSeconds(0.208f);
			
			// The flag is cleared and buttons are re-enabled only after the last line, so quitting
			// mid-run leaves the tutorial pending.
			MITEVIK.instance.data.isFirstStoreInStoreTutorial = false;
			tStore.enableAllButtons ();

			// Send Kochava tutorial complete event
			sendTutorialCompleteEvent("Store1 Tutorial");
		} //end storeTutorialInStore


		/// <summary>
		/// Uses the older RStore. All input is blocked for the whole run.
		/// </summary>
		public IEnumerator storeTutorialPartTwo(RStore tStore)
		{
			
			tStore.disableAllInput();
			gameObject.SetActive(true);
			anim.Play("Show");
			for (int i = 0; i < storeTutorialDialoguePartTwo.Length; i++)
			{
				string s = storeTutorialDialoguePartTwo[i];
				
				if (i == 3)
				{
					// disableAllInput is called again straight after selectOlive, so input is off
					// for the remaining lines whatever the selection changed.
					tStore.selectOlive();
					tStore.disableAllInput ();
				}
				
				tutorialText.text = string.Empty;
				yield return new WaitForSeconds(0.2f);
				
				char[] tempCharArray = s.ToCharArray();
				foreach (char c in tempCharArray)
				{
					float tempDelay = 0.035f;
					if (c == '!' || c == '.' || c == ',' || c == '?')
					{
						tempDelay *= 4;
					}
					
					if (quickScroll)
					{
						tempDelay *= 0.001f;
					}
					
					tutorialText.text += c;
					
					sfxSource.PlayOneShot(sfxSource.clip);
					yield return new WaitForSeconds(tempDelay);
				}
				
				while (Input.touchCount != 0)
				{
					yield return null;
				}
				
				tapForNextLine = true;
				
				while (tapForNextLine)
				{
					yield return null;
				}
			}
			
			//end tutorial
			anim.Play("Hide");
			yield return new WaitForSeconds(0.208f);
			
			MITEVIK.instance.data.isStoreTutorialPartTwo = false;
			// Send Kochava tutorial complete event
			sendTutorialCompleteEvent("Store2 Tutorial");
		} //end storeTutorialPartTwo


		/// <summary>
		/// Plays its own background music, then hands back to the town music at the end.
		/// </summary>
		public IEnumerator dykTutorial(RMain tMain)
		{
			Debug.Log("DID WE EVEN GET IN HERE?!??!");
			//activate tutorial canvas/extra objects
			gameObject.SetActive (true);

			//play bgm
            bgmSource.Play ();
			
			//start
			anim.Play ("Show");
			for (int i = 0; i < dykTutorialDialogue.Length; i++)
			{
				string s = dykTutorialDialogue[i];
				
				if (i == 0)
				{
                    // The button is activated, one frame is allowed to pass, and then its
                    // introduce coroutine is started on this component. That coroutine therefore
                    // stops if this tutorial object is deactivated.
                    tMain.dykButton.SetActive(true);
                    yield return null;
                    StartCoroutine(tMain.dykButton.GetComponent<RDYKBuilding>().introduce());
                }

				tutorialText.text = string.Empty;
				yield return new WaitForSeconds(0.2f);
				
				char[] tempCharArray = s.ToCharArray();
				foreach (char c in tempCharArray)
				{
					float tempDelay = 0.035f;
					if (c == '!' || c == '.' || c == ',' || c == '?')
					{
						tempDelay *= 4;
					}
					
					if (quickScroll)
					{
						tempDelay *= 0.001f;
					}
					
					tutorialText.text += c;
					
					sfxSource.PlayOneShot(sfxSource.clip);
					yield return new WaitForSeconds(tempDelay);
				}
				
				while (Input.touchCount != 0)
				{
					yield return null;
				}
				
				tapForNextLine = true;
				
				while (tapForNextLine)
				{
					yield return null;
				}
			}

            anim.Play("Hide");
            yield return new WaitForSeconds(0.208f);

			// Swaps the tutorial music for the town music before the save flag is written.
			bgmSource.Stop();
            tMain.townBGM.Play();

			// Unlike the other tutorials, completion here sets the flag to true rather than false.
			MITEVIK.instance.data.NOTisFirstDYKTutorial = true;

			// Send Kochava tutorial complete event
			sendTutorialCompleteEvent("DYK Tutorial");

			//send data to Google Play Games
			if (MITEVIK.instance.gpgAchievements != null)
			{
				MITEVIK.instance.gpgAchievements.awardAchievement("YOUR_ACHIEVEMENT_ID", 100);
			}
		}


		/// <summary>
		/// Ends by unlocking the store as well as clearing its first-time flag. It sends no
		/// tracking event and leaves bgmSource playing.
		/// </summary>
		public IEnumerator storeTutorial(RMain tMain)
		{
			
			//activate tutorial canvas/extra objects
			gameObject.SetActive (true);
			
			//play bgm
			bgmSource.Play ();
			
			//start
			anim.Play ("Show");
			for (int i = 0; i < storeTutorialDialogue.Length; i++)
			{
				string s = storeTutorialDialogue[i];
				
				if (i == 2)
				{
					tMain.storeButton.SetActive(true);
					yield return null;
					StartCoroutine(tMain.storeButton.GetComponent<RStoreBuilding>().introduce());
				}
				
				
				tutorialText.text = string.Empty;
				yield return new WaitForSeconds(0.2f);
				
				char[] tempCharArray = s.ToCharArray();
				foreach (char c in tempCharArray)
				{
					float tempDelay = 0.035f;
					if (c == '!' || c == '.' || c == ',' || c == '?')
					{
						tempDelay *= 4;
					}
					
					if (quickScroll)
					{
						tempDelay *= 0.001f;
					}
					
					tutorialText.text += c;
					
					sfxSource.PlayOneShot(sfxSource.clip);
					yield return new WaitForSeconds(tempDelay);
				}
				
				while (Input.touchCount != 0)
				{
					yield return null;
				}
				
				tapForNextLine = true;
				
				while (tapForNextLine)
				{
					yield return null;
				}
			}
			
			//end tutorial
			anim.Play("Hide");
			yield return new WaitForSeconds(0.208f);
			
			MITEVIK.instance.data.isFirstStoreTutorial = false;
			MITEVIK.instance.data.isStoreUnlocked = true;
		} //end storeTutorial


		public IEnumerator firstTutorial(RMain tMain)
		{
			
			//activate tutorial canvas/extra objects
			gameObject.SetActive (true);
			
			//play bgm
			bgmSource.Play ();
			
			//start
			anim.Play ("Show");
			for (int i = 0; i < firstTutorialDialogue.Length; i++)
			{
				string s = firstTutorialDialogue[i];
				
				if (i == 2)
				{
					tMain.gameButton.SetActive(true);
					StartCoroutine(tMain.gameButton.GetComponent<RArcadeBuilding>().introduce());
					StartCoroutine(tMain.blimpButton.GetComponent<RArcadeBuilding>().introduce());
				}
				
				if (i == 5)
				{
					sfxSource.PlayOneShot(richard.sounds[0], 0.5f);
				}
				
				
				tutorialText.text = string.Empty;
				yield return new WaitForSeconds(0.2f);
				
				char[] tempCharArray = s.ToCharArray();
				foreach (char c in tempCharArray)
				{
					float tempDelay = 0.035f;
					if (c == '!' || c == '.' || c == ',' || c == '?')
					{
						tempDelay *= 4;
					}
					
					if (quickScroll)
					{
						tempDelay *= 0.001f;
					}
					
					tutorialText.text += c;
					
					sfxSource.PlayOneShot(sfxSource.clip);
					yield return new WaitForSeconds(tempDelay);
				}
				
				while (Input.touchCount != 0)
				{
					yield return null;
				}
				
				tapForNextLine = true;
				
				while (tapForNextLine)
				{
					yield return null;
				}
			}
			
			//end tutorial
			anim.Play("Hide");
			yield return new WaitForSeconds(0.208f);
			bgmSource.Stop();
			
			MITEVIK.instance.data.isFirstGameTutorial = false;

			// Send Kochava tutorial complete event
			sendTutorialCompleteEvent("First Tutorial");
		} //end firstTutorial


		/// <summary>
		/// Stops the main music and hides the gallery's back button, so the player cannot leave
		/// until the last line. The button is restored afterwards.
		/// </summary>
		public IEnumerator galleryInGalleryTutorial(RGallery2 tGallery)
		{
			MITEVIK.instance.bgm.Stop();

			//activate tutorial canvas/extra objects
			gameObject.SetActive (true);
			
			//start
			anim.Play ("Show");
			
			tGallery.backButton.SetActive(false);
			
			for (int i = 0; i < galleryTutorialDialogueInGallery.Length; i++)
			{
				string s = galleryTutorialDialogueInGallery[i];
				
				tutorialText.text = string.Empty;
				yield return new WaitForSeconds(0.2f);
				
				char[] tempCharArray = s.ToCharArray();
				foreach (char c in tempCharArray)
				{
					float tempDelay = 0.035f;
					
					if (c == '!' || c == '.' || c == ',' || c == '?')
					{
						tempDelay *= 4;
					}
					
					if (quickScroll)
					{
						tempDelay *= 0.001f;
					}
					
					tutorialText.text += c;
					
					sfxSource.PlayOneShot(sfxSource.clip);
					yield return new WaitForSeconds(tempDelay);
				}
				
				while (Input.touchCount != 0)
				{
					yield return null;
				}
				
				tapForNextLine = true;
				
				while (tapForNextLine)
				{
					yield return null;
				}
			}
			
			//end tutorial
			anim.Play("Hide");
			yield return new WaitForSeconds(0.208f);
			
			MITEVIK.instance.data.isFirstGalleryInGalleryTutorial = false;
			tGallery.backButton.SetActive(true);
			sendTutorialCompleteEvent ("Gallery Tutorial");
		} //end galleryInGalleryTutorial


		/// <summary>
		/// Turns off the store and game colliders so those buildings cannot be tapped during the
		/// talk. The gallery's collider is also off after it appears, and only the gallery's
		/// collider is switched back on at the end.
		/// </summary>
		public IEnumerator galleryTutorial(RMain tMain)
		{
			tMain.storeButton.GetComponent<BoxCollider>().enabled = false;
			tMain.gameButton.GetComponent<BoxCollider>().enabled = false;
			
			//activate tutorial canvas/extra objects
			gameObject.SetActive (true);
			
			//start
			anim.Play ("Show");
			
			for (int i = 0; i < galleryTutorialDialogue.Length; i++)
			{
				string s = galleryTutorialDialogue[i];
				
				if (i == 2)
				{
					tMain.galleryButton.SetActive(true);
					yield return null;
					StartCoroutine(tMain.galleryButton.GetComponent<RGalleryBuilding>().introduce());
					tMain.galleryButton.GetComponent<BoxCollider>().enabled = false;
				}
				
				tutorialText.text = string.Empty;
				yield return new WaitForSeconds(0.2f);
				
				char[] tempCharArray = s.ToCharArray();
				foreach (char c in tempCharArray)
				{
					float tempDelay = 0.035f;
					if (c == '!' || c == '.' || c == ',' || c == '?')
					{
						tempDelay *= 4;
					}
					
					if (quickScroll)
					{
						tempDelay *= 0.001f;
					}
					
					tutorialText.text += c;
					
					sfxSource.PlayOneShot(sfxSource.clip);
					yield return new WaitForSeconds(tempDelay);
				}
				
				while (Input.touchCount != 0)
				{
					yield return null;
				}
				
				tapForNextLine = true;
				
				while (tapForNextLine)
				{
					yield return null;
				}
			}
			
			//end tutorial
			anim.Play("Hide");
			yield return new WaitForSeconds(0.208f);
			
			MITEVIK.instance.data.isFirstGalleryTutorial = false;
			
			MITEVIK.instance.data.isGalleryUnlocked = true;
			
			tMain.galleryButton.GetComponent<BoxCollider>().enabled = true;
		} //end galleryTutorial


		/// <summary>
		/// Shows no dialogue: it waits one frame, clears the modifier flag and switches from the
		/// tutorial music to the town music.
		/// </summary>
		public IEnumerator modifierTutorial(RMain tMain)
		{
			yield return null;
			bgmSource.Stop();
			MITEVIK.instance.data.isFirstModifierTurtorial = false;
			tMain.townBGM.Play();
		} //end modifierTutorial

		
		/// <summary>
		/// Builds a tutorial-complete event with the tutorial name as its level and sends it only
		/// while tracking is enabled. Otherwise it just logs.
		/// </summary>
		protected virtual void sendTutorialCompleteEvent(string tTutorialName)
		{
			// Check to see if we're tracking with Kochava
			if (MITEVIK.instance.isKochavaTracking)
			{
				Debug.Log("Tutorial " + tTutorialName + " finished, Creating Kochava event!");
				FireEventParameters tFireEvent = new FireEventParameters(FireEventType.Tutorial_Complete);
				tFireEvent.level = tTutorialName;
				Kochava.FireEventStandard(tFireEvent);
			}
			else
			{
				Debug.Log("Kochava is NOT tracking, request to track tutorial not sent.");
			}
		}

		/// <summary>
		/// Single touch or mouse press input. touchCount == 1 stays true while a finger is held,
		/// but GetMouseButtonDown is true only on the frame of the click. So a held touch keeps
		/// quick scroll on, while each click speeds up one frame. Two fingers do nothing.
		/// </summary>
		private void Update()
		{
			if (!tapForNextLine)
			{
				if (Input.touchCount == 1 || Input.GetMouseButtonDown(0))
				{
					quickScroll = true;
				}
				else
				{
					quickScroll = false;
				}
			}
			else
			{
				if (Input.touchCount == 1 || Input.GetMouseButtonDown(0))
				{
					tapForNextLine = false;
				}
			}
		}
	}//end class RTutorial : MonoBehaviour
}//end namespace MITEVIK
