/*
 * Turns an RCollectible into a reward. A duplicate gets an amount chosen by rarity, which is shown
 * on the label and sent out through either the coin or the gem UnityEvent. A new card only fires
 * onNewCard. The chosen amount is kept in currentRewardAmt, so incrementCoins or incrementGems,
 * called afterwards, can add it to the wallet on MITEVIK.instance. destroyCollectible removes both
 * the collectible and this reward object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MITEVIK
{
    public class RCollectibleReward : MonoBehaviour
    {
        [Header("Components")]
        public RCollectible collectible;
        public TextMeshPro awardLabel;
        public Transform collectibleParent;

        [Header("Properties")]
        public int coinRewardCommon;
        public int coinRewardUncommon;
        public int coinRewardRare;
        public int coinRewardLegendary;
        /// <summary>
        /// Set only by giveDuplicateReward. It stays 0 until that runs and afterwards keeps the
        /// last value for the increment methods.
        /// </summary>
        protected int currentRewardAmt;

        [Header("Events")]
        public UnityEvent onStart;
        public UnityEvent onAwardCoins;
        public UnityEvent onAwardGems;
        public UnityEvent onNewCard;

        /// <summary>
        /// onStart fires once, and only when a collectible is assigned; the null check on the event
        /// guards an unassigned UnityEvent.
        /// </summary>
        protected void Start()
        {
            if (collectible != null)
            {
                if (onStart != null)
                {
                    onStart.Invoke();
                }
            }
        }

        /// <summary>
        /// Common and uncommon pay through awardCoins. Rare and legendary take their amounts from
        /// coinRewardRare and coinRewardLegendary but go through awardGems. Example: an UNCOMMON
        /// collectible with coinRewardUncommon 25 shows "+25", sets currentRewardAmt to 25 and
        /// fires onAwardCoins.
        /// </summary>
        public virtual void giveDuplicateReward()
        {
            switch (collectible.rarity)
            {
                case Rarity.COMMON:
                    awardLabel.text = "+" + coinRewardCommon;
                    currentRewardAmt = coinRewardCommon;
                    awardCoins();
                    break;
                case Rarity.UNCOMMON:
                    awardLabel.text = "+" + coinRewardUncommon;
                    currentRewardAmt = coinRewardUncommon;
                    awardCoins();
                    break;
                case Rarity.RARE:
                    awardLabel.text = "+" + coinRewardRare;
                    currentRewardAmt = coinRewardRare;
                    awardGems();
                    break;
                case Rarity.LEGENDARY:
                    awardLabel.text = "+" + coinRewardLegendary;
                    currentRewardAmt = coinRewardLegendary;
                    awardGems();
                    break;
                // Any other rarity changes nothing: the label, the amount and the events stay as
                // they were.
                default:
                    break;
            }
        }

        public virtual void giveNewCardReward()
        {
            if (onNewCard != null)
            {
                onNewCard.Invoke();
            }
        }

        /// <summary>
        /// LeanTween.move tweens this object toward tMoveDistance, used as a target position, over
        /// tMoveTime seconds.
        /// </summary>
        public void move(Vector3 tMoveDistance, float tMoveTime)
        {
            LeanTween.move(this.gameObject, tMoveDistance, tMoveTime);
        }

        /// <summary>
        /// A missing event is logged as a warning instead of throwing, so the reward still runs to
        /// the end.
        /// </summary>
        protected void awardCoins()
        {
            if (onAwardCoins != null)
            {
                onAwardCoins.Invoke();
                Debug.Log("award coins invoked");
            }
            else
            {
                Debug.LogWarning("onAwardCoins event was called but is null!");
            }
        }

        protected void awardGems()
        {
            if (onAwardGems != null)
            {
                onAwardGems.Invoke();
                Debug.Log("award gems invoked");
            }
            else
            {
                Debug.LogWarning("onAwardGems event was called but is null!");
            }
        }

        /// <summary>
        /// The collectible's object goes first, then this one; Unity's Destroy defers both removals
        /// until the end of the current frame.
        /// </summary>
        public void destroyCollectible()
        {
            Destroy(collectible.gameObject);
            Destroy(this.gameObject);
            Debug.Log("Destroy called on reward");
        }

        /// <summary>
        /// Adds currentRewardAmt as set by the last giveDuplicateReward; incrementGems below does
        /// the same for gems.
        /// </summary>
        public void incrementCoins()
        {
            MITEVIK.instance.wallet.incrementCoins(currentRewardAmt);
        }

        public void incrementGems()
        {
            MITEVIK.instance.wallet.incrementGems(currentRewardAmt);
        }
    }
}
