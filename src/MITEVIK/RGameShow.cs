/*
 * Runs one trivia round. Awake loads every TriviaItem from the XML asset into triviaList, and
 * Start draws one item at random, removes it and fills up to four choice slots. selectChoice
 * stores the tapped slot's label text. submitAnswer compares that text with the item's answer,
 * locks input, records the result in MITEVIK.instance.data and starts the matching feedback
 * coroutine. After a wrong answer, a finished rewarded ad runs restart, which resets the slots and
 * calls Start again for a new question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using TMPro;
using System.Xml;

namespace MITEVIK
{



	public class RGameShow : MonoBehaviour 
	{
		/// <summary>
		/// Set by restart and never cleared here, so after one ad-driven retry feedbackIncorrect
		/// keeps the watch-ad button hidden.
		/// </summary>
		public bool usedTryAgain;
		public string zoneId;
		public TextAsset xmlFile;
		public TriviaItem activeTI;
		public TextMeshPro questionText;
		/// <summary>
		/// Start indexes slots 0 to 3, so this needs at least four entries. Slots 0 and 1 double as
		/// the true and false slots, and their shared parent is searched for RGameShowChoice and
		/// BoxCollider components.
		/// </summary>
		public GameObject[] choices;
		public GameObject submitButton;
		/// <summary>
		/// Label text of the last tapped slot, compared with the item's answer by exact,
		/// case-sensitive string match.
		/// </summary>
		public string selectedAnswer;
		public GameObject correctFeedback;
		public GameObject incorrectFeedback;
		public GameObject watchAdButton;
		public GameObject feedbackObject;
		public GameObject confetti;
		public int confettiToSpawn;
		public GameObject canvasObject;

		public UnityEngine.UI.Text factTextCorrect;
		public UnityEngine.UI.Text factTextIncorrect;


		public Animator bulbAnim;
		public Animator anim;
		public Animator curtainAnim;

		/// <summary>
		/// Each Start removes the item it shows, so restarts never repeat a question, but an empty
		/// list makes the random index throw.
		/// </summary>
		public List<TriviaItem> triviaList = new List<TriviaItem>();

		private void Awake ()
		{
			
			// Makes sure the instance exists before the following lines dereference it.
			if (MITEVIK.instance == null) 
			{
				MITEVIK.createInstance ();
			}

			MITEVIK.instance.loadingScreen.SetActive (false);
			MITEVIK.instance.splashScreen.SetActive (false);
			MITEVIK.instance.transitions.disableLoadingIcon ();
			// Runs in Awake so triviaList is filled before Start draws from it.
			loadXML ();
		}

		private void Start ()
		{
			curtainAnim.Play ("CurtainUp");
			feedbackObject.SetActive (true);
		
			// The integer overload of Random.Range excludes the upper bound, so every index is
			// valid; for an empty list it returns 0 and the indexing throws.
			activeTI = triviaList [Random.Range(0,triviaList.Count)];
			triviaList.Remove (activeTI);
			questionText.text = activeTI.question;
			factTextCorrect.text = activeTI.fact;
			factTextIncorrect.text = activeTI.fact;
			// Slot order follows the XML child order, with the Answer placed wherever its element
			// appears.
			int tempNum = activeTI.choices.Count;
			for (int i = 0; i < 4; i++)
			{
				if (i < tempNum)
				{
					choices [i].SetActive (true);
					RGameShowChoice tRGSC = choices [i].GetComponentInChildren<RGameShowChoice> ();

					// A choice reading true or false, after trimming and lowercasing, goes to a
					// fixed slot instead of slot i: true to slot 0 and false to slot 1. So an item
					// listing False, True still shows True first.
					if (activeTI.choices [i].ToLower ().Trim () != "true" && activeTI.choices [i].ToLower ().Trim () != "false")
					{
						tRGSC.choiceText.text = activeTI.choices [i];
					} 
					else
					{
						Debug.Log ("HIIIIII");
						if (activeTI.choices [i].ToLower ().Trim () == "true")
						{
							tRGSC = choices [0].GetComponentInChildren<RGameShowChoice> ();
							tRGSC.choiceText.text = activeTI.choices [i];
						} 
						else 
						{
							tRGSC = choices [1].GetComponentInChildren<RGameShowChoice> ();
							tRGSC.choiceText.text = activeTI.choices [i];
						}
					}
				} 
				else
				{
					// An item with two choices leaves slots 2 and 3 hidden.
					choices [i].SetActive (false);
				}
			}
		}

		public IEnumerator restart ()
		{	
			yield return null;

			anim.Play ("Default");
			// Unchecks every slot and re-enables the colliders that submitAnswer disabled.
			RGameShowChoice[] tempChoices = choices [0].transform.parent.GetComponentsInChildren<RGameShowChoice> ();
			foreach (RGameShowChoice c in tempChoices)
			{
				c.checkMark.SetActive (false);
			}

			BoxCollider[] tempBoxes = choices [0].transform.parent.GetComponentsInChildren<BoxCollider> ();
			foreach (BoxCollider bc in tempBoxes)
			{
				bc.enabled = true;
			}

			usedTryAgain = true;

			// Start draws a new question from the shortened list and refills the slots.
			Start ();
			curtainAnim.Play ("CurtainUp");
		}

		public void test ()
		{
			Debug.Log ("Aye here's a test matey!");
		}

		private void loadXML()
		{
			XmlDocument xmldoc = new XmlDocument ();
			// With no resolver, external resources referenced by the XML are not fetched.
			xmldoc.XmlResolver = null;
			xmldoc.LoadXml (xmlFile.text);
			XmlNodeList itemList = xmldoc.GetElementsByTagName ("TriviaItem");
			foreach (XmlNode anItemNode in itemList) 
			{
				TriviaItem tempItem = new TriviaItem();
				foreach (XmlNode infoNode in anItemNode.ChildNodes)
				{
					switch (infoNode.Name) 
					{
					case "Question":
						tempItem.question = infoNode.InnerText;
						break;
					case "Answer":
						tempItem.answer = infoNode.InnerText;
						// The answer also becomes a choice, so it shows up among the slots.
						tempItem.choices.Add(infoNode.InnerText);
						break;
					case "Choice":
						tempItem.choices.Add (infoNode.InnerText);
						break;
					case "Fact":
						tempItem.fact = infoNode.InnerText;
						break;
					// Other element names are ignored; a missing Question or Fact leaves that
					// field at its default.
					default:
						break;
					}
				}
				triviaList.Add (tempItem);
			}
		}

		public void selectChoice (RGameShowChoice tChoice)
		{
			bulbAnim.Play ("Selected");
			if (!submitButton.activeSelf)
			{
				submitButton.SetActive (true);
			}

			tChoice.checkMark.SetActive (true);
			tChoice.anim.Play ("DYKSelectAnswer");

			selectedAnswer = tChoice.choiceText.text;

			// Other slots still showing a check mark play the unselect animation; their checkMark
			// objects are not deactivated here.
			RGameShowChoice[] tempArray = choices [0].transform.parent.GetComponentsInChildren<RGameShowChoice> ();
			foreach (RGameShowChoice c in tempArray)
			{
				if (c == tChoice)
				{
					continue;
				}

				if (c.checkMark.activeSelf)
				{
					c.anim.Play ("DYKUnselectAnswer");
				}
			}
		}

		public void submitAnswer ()
		{
			submitButton.SetActive (false);
			// Disabling every slot collider blocks further taps until restart re-enables them.
			BoxCollider[] tempBCArray = choices [0].transform.parent.GetComponentsInChildren<BoxCollider> ();

			foreach (BoxCollider bc in tempBCArray)
			{
				bc.enabled = false;
			}

			activeTI.response = selectedAnswer;

			if (selectedAnswer == activeTI.answer)
			{
				StartCoroutine (feedbackCorrect ());
				activeTI.isCorrect = true;
				sendGameShowResultEvent ("Correct");

				if (MITEVIK.instance.gpgAchievements != null)
				{
					MITEVIK.instance.gpgAchievements.awardAchievement ("ACHIEVEMENT_ID_GAMESHOW_WIN", 100f);
					MITEVIK.instance.gpgAchievements.awardIncrementalAchievement ("ACHIEVEMENT_ID_GAMESHOW_INCREMENTAL", 1);
				}
			}
			else 
			{
				StartCoroutine (feedbackIncorrect ());
				activeTI.isCorrect = false;
				sendGameShowResultEvent ("Incorrect");
			}

			// Stored for both outcomes, after response and isCorrect are set.
			MITEVIK.instance.data.addTriviaItem (activeTI);

		}

		public IEnumerator feedbackCorrect ()
		{
			bulbAnim.Play ("Correct");

			spawnConfetti ();
			// The feedback panel appears 1.5 s after the bulb and confetti, and the 10 gems are
			// added 1.5 s after that, 3 s in total.
			yield return new WaitForSeconds (1.5f);

			correctFeedback.SetActive (true);
			incorrectFeedback.SetActive (false);
			anim.Play ("FeedbackCorrect");
			curtainAnim.Play ("CurtainDown");

			yield return new WaitForSeconds (1.5f);

			MITEVIK.instance.wallet.incrementGems (10);
		}

		public IEnumerator feedbackIncorrect ()
		{
			bulbAnim.Play ("Wrong");
			yield return new WaitForSeconds (1.5f);
			correctFeedback.SetActive (false);
			incorrectFeedback.SetActive (true);

			// Limits the player to one ad-driven retry.
			if (usedTryAgain)
			{
				watchAdButton.SetActive (false);
			}
			anim.Play ("FeedbackIncorrect");
			curtainAnim.Play ("CurtainDown");
		}

		private void spawnConfetti ()
		{
			// Counts down to 0 inclusive, so a confettiToSpawn of 5 spawns six pieces. Each lands
			// at a random x in -3..3 and y in 4..5 and is destroyed after one second.
			for (int i = confettiToSpawn; i >= 0 ; i--)
			{
				Vector3 tempVector = new Vector3 (Random.Range (-3.0f, 3.0f), Random.Range (4.0f, 5.0f), 0.0f);
				GameObject tempConfetti = Instantiate(confetti, tempVector, Quaternion.identity) as GameObject;
				Destroy (tempConfetti, 1.0f);

			}
		}

		public void exitShow ()
		{
			canvasObject.SetActive (false);
			// The canvas hides at once; the scene load starts a frame later in loadTown.
			StartCoroutine (loadTown ());
		}

		public IEnumerator loadTown ()
		{
			yield return null;
			StartCoroutine (MITEVIK.instance.loadingScreenLoadScene ("RMain",4.0f));
		}

		public void watchAd()
		{
			
			Debug.Log("HiLo?");
			// An empty id is replaced by null before IsReady and Show.
			if (string.IsNullOrEmpty(zoneId))
			zoneId = null;
			if (Advertisement.IsReady(zoneId))
			{
				sendAdViewEvent ();
				// The feedback stays hidden while the ad plays; only a Finished result triggers
				// restart, so Failed or Skipped leave it hidden.
				feedbackObject.SetActive (false);
				var options = new ShowOptions { resultCallback = HandleShowResult };
				Advertisement.Show(zoneId, options);
			}
		}

		private void HandleShowResult(ShowResult tResult)
		{
			switch (tResult)
			{
			case ShowResult.Failed:
				Debug.Log ("Failed");
				break;

			case ShowResult.Finished:
				Debug.Log ("Finished");
				StartCoroutine (restart ());
				break;

			case ShowResult.Skipped:
				Debug.Log ("Skipped");
				break;

			}
		}

		protected virtual void sendGameShowResultEvent (string data)
		{
			// Sends only when isKochavaTracking is set; both send methods are virtual so
			// subclasses can replace them.
			if (MITEVIK.instance.isKochavaTracking) 
			{
				Kochava.FireEvent("GAMESHOW_ATTEMPT", data);
			}
		}
			
		protected virtual void sendAdViewEvent()
		{
			if (MITEVIK.instance.isKochavaTracking)
			{
				Kochava.FireEventStandard (new FireEventParameters (FireEventType.VideoView)
					{
						level = "GameShow"
					}
				);
			}
		}
			
			
			
		
	}
}
