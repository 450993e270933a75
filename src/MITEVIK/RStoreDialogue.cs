/*
 * Drives a store pop-up that shows either a confirm-and-cancel pair or a single OK button, plays
 * its open animation, and passes button presses and animation-event calls on to handlers that
 * callers subscribe. Each of the seven events is a delegate field that callers add to or remove
 * from with the subscribe and unsubscribe methods, or reset with the clear methods. The raise
 * methods confirm, cancel, ok and the AE methods invoke them. Award slots are gathered into one
 * list in Awake, and clearSlots empties them between uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Purchasing;
using Stores;

namespace MITEVIK
{
	public class RStoreDialogue : MonoBehaviour
	{
		// Special Awards Slots
		public Animator anim;
		public TextMeshPro message;
		public TextMeshPro description;
		public GameObject confirmButton;
		public GameObject cancelButton;
		public GameObject okButton;
		public Transform singleAwardSlot1;
		public Transform doubleAwardSlot1;
		public Transform doubleAwardSlot2;
		public Transform tripleAwardSlot1;
		public Transform tripleAwardSlot2;
		public Transform tripleAwardSlot3;
		public Transform quadAwardSlot1;
		public Transform quadAwardSlot2;
		public Transform quadAwardSlot3;
		public Transform quadAwardSlot4;

		// Lists for the award slots by quantity
		public List<Transform> awardTransforms;
		/// <summary>
		/// Each delegate is null until a handler is added, and the clear methods set it back to
		/// null. That is why every raise method checks for null before invoking.
		/// </summary>
		protected DialogueEvent onConfirm, onCancel, onOK, onOpenStart, onOpenComplete, onCloseStart, onCloseComplete;

		public delegate void DialogueEvent();

		/// <summary>
		/// Slots are appended in group order: index 0 for one award, 1–2 for two, 3–5 for three,
		/// 6–9 for four. A group of n awards therefore starts at index n*(n-1)/2; for example, the
		/// three-award group starts at 3*2/2 = 3.
		/// </summary>
		public void Awake()
		{
			awardTransforms.Add(singleAwardSlot1);
			awardTransforms.Add(doubleAwardSlot1);
			awardTransforms.Add(doubleAwardSlot2);
			awardTransforms.Add(tripleAwardSlot1);
			awardTransforms.Add(tripleAwardSlot2);
			awardTransforms.Add(tripleAwardSlot3);
			awardTransforms.Add(quadAwardSlot1);
			awardTransforms.Add(quadAwardSlot2);
			awardTransforms.Add(quadAwardSlot3);
			awardTransforms.Add(quadAwardSlot4);
		}

		/// <summary>
		/// All three buttons are switched off first, so buttons left on from an earlier opening in
		/// the other mode never stay visible. true leaves confirm and cancel showing; false leaves
		/// OK showing.
		/// </summary>
		public void openDialogue(bool tIsConfirm)
		{
			confirmButton.SetActive(false);
			cancelButton.SetActive(false);
			okButton.SetActive(false);
			Debug.Log("Hello?");

			if (tIsConfirm)
			{
                confirmButton.SetActive(true);
                cancelButton.SetActive(true);
			}
			else
			{
                okButton.SetActive(true);
			}
			Debug.Log("Playing OPENDIALOGUE");
			anim.Play("OpenDialogue");
			Debug.Log("Playing OPENDIALOGUE complete");
		}

		/// <summary>
		/// Delegate += keeps duplicates, so subscribing the same handler twice makes confirm call
		/// it twice until it is unsubscribed twice or cleared.
		/// </summary>
		public void subscribeOnConfirm(DialogueEvent tEvent)
		{
			onConfirm += tEvent;
		}

		/// <summary>
		/// Delegate -= removes the last matching handler and does nothing if that handler was never
		/// added.
		/// </summary>
		public void unsubscribeOnConfirm(DialogueEvent tEvent)
		{
			onConfirm -= tEvent;
		}

		public void subscribeOnCancel(DialogueEvent tEvent)
		{
			onCancel += tEvent;
		}

		public void unsubscribeOnCancel(DialogueEvent tEvent)
		{
			onCancel -= tEvent;
		}

		public void subscribeOnOK(DialogueEvent tEvent)
		{
			onOK += tEvent;
		}

		public void unsubscribeOnOK(DialogueEvent tEvent)
		{
			onOK -= tEvent;
		}

		public void subscribeOnOpenStart(DialogueEvent tEvent)
		{
			onOpenStart += tEvent;
		}

		public void unsubscribeOnOpenStart(DialogueEvent tEvent)
		{
			onOpenStart -= tEvent;
		}

		public void subscribeOnOpenComplete(DialogueEvent tEvent)
		{
			onOpenComplete += tEvent;
		}

		public void unsubscribeOnOpenComplete(DialogueEvent tEvent)
		{
			onOpenComplete -= tEvent;
		}

		public void subscribeOnCloseStart(DialogueEvent tEvent)
		{
			onCloseStart += tEvent;
		}

		public void unsubscribeOnCloseStart(DialogueEvent tEvent)
		{
			onCloseStart -= tEvent;
		}

		public void subscribeOnCloseComplete(DialogueEvent tEvent)
		{
			onCloseComplete += tEvent;
		}

		public void unsubscribeOnCloseComplete(DialogueEvent tEvent)
		{
			onCloseComplete -= tEvent;
		}

		public void clearOnOpenStart()
		{
			onOpenStart = null;
		}
		
		public void clearOnOpenComplete()
		{
			onOpenComplete = null;
		}
		
		public void clearOnCloseStart()
		{
			onCloseStart = null;
		}
		
		public void clearOnCloseComplete()
		{
			onCloseComplete = null;
		}

		public void clearOnConfirm()
		{
			onConfirm = null;
		}
		
		public void clearOnCancel()
		{
			onCancel = null;
		}
		
		public void clearOnOK()
		{
			onOK = null;
		}

		/// <summary>
		/// Drops every handler of all seven events in one call. Use it when the dialogue is reused
		/// for a different purchase, so that earlier handlers do not fire again.
		/// </summary>
		public void clearAll()
		{
			clearOnOpenStart();
			clearOnOpenComplete();
			clearOnCloseStart();
			clearOnCloseComplete();
			clearOnConfirm();
			clearOnCancel();
			clearOnOK();
		}

		/// <summary>
		/// The AE methods only relay to subscribers and change no state, so the timing of the open
		/// and close events depends entirely on when they are called.
		/// </summary>
		public void AEopenStart()
		{
			if (onOpenStart != null)
			{
				onOpenStart();
			}
		}

		public void AEopenComplete()
		{
			if (onOpenComplete != null)
			{
				onOpenComplete();
			}
		}

		public void AEcloseStart()
		{
			if (onCloseStart != null)
			{
				onCloseStart();
			}
		}

		public void AEcloseComplete()
		{
			if (onCloseComplete != null)
			{
				onCloseComplete();
			}
		}

		/// <summary>
		/// Pressing confirm does not close the dialogue or remove handlers. Subscribers stay
		/// attached across openings until they are unsubscribed or cleared.
		/// </summary>
		public void confirm()
		{
			if (onConfirm != null)
			{
				onConfirm();
			}
		}
		
		public void cancel()
		{
			if (onCancel != null)
			{
				onCancel();
			}
		}
		
		public void ok()
		{
			if (onOK != null)
			{
				onOK();
			}
		}

		/// <summary>
		/// Each non-empty slot loses only its first child. Object.Destroy takes effect at the end
		/// of the frame, so childCount still counts the destroyed child until then.
		/// </summary>
		public void clearSlots()
		{
			// Destroys all game objects inside each transform location
			foreach (Transform t in awardTransforms)
			{
				if (t.childCount != 0)
				{

					GameObject tGo = t.GetChild(0).gameObject;
					UnityEngine.Object.Destroy(tGo);
				}
			}
		}
	}
}
