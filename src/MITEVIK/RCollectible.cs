/*
 * A collectible character that shows either its card child or its mod child. When awarded, it
 * spawns a reward from the shared MITEVIK instance's template and gives the reward a
 * back-reference to itself. awardNewCard and awardDuplicate differ only in which reward method
 * they call afterwards. On Awake it takes its name from the GameObject when none is set.
 */
using UnityEngine;

namespace MITEVIK
{
    public class RCollectible : MonoBehaviour
    {
        [Header("Properties")]
        public string characterName;
        public Rarity rarity;
        protected Vector3 spawnLoc;

        [Header("Components")]
        public GameObject card;
        public GameObject mod;

        protected RCollectibleReward reward;

        #region Main Functions

        public void displayCard()
        {
            card.SetActive(true);
            mod.SetActive(false);
        }

        public void displayMod()
        {
            card.SetActive(false);
            mod.SetActive(true);
        }

        public void awardDuplicate(Vector3 _spawnLoc)
        {
            gameObject.SetActive(true);
            // spawnLoc must be set before spawnReward, which moves the reward to it.
            spawnLoc = _spawnLoc;

            spawnReward();
            // With no reward template, spawnReward does not assign reward and destroys this
            // object.
            if (reward != null)
                reward.giveDuplicateReward();
        }

        public virtual void awardNewCard(Vector3 _spawnLoc)
        {
            gameObject.SetActive(true);
            spawnLoc = _spawnLoc;
            spawnReward();
            if (reward != null)
                reward.giveNewCardReward();
        }

        protected virtual void spawnReward()
        {
            // Spawn the necessary Reward
            if (MITEVIK.instance.reward != null)
            {
                // Instaniate Reward
                reward = Instantiate(MITEVIK.instance.reward);
                reward.collectible = this;

                // Parent it to the collectibleParent
                if (reward.collectibleParent != null)
                {
                    // This collectible, not the reward, moves under collectibleParent to the world
                    // origin; the layer change then covers every object under the reward, inactive
                    // ones included.
                    transform.SetParent(reward.collectibleParent);
                    transform.position = Vector3.zero;
                    setLayerRecursively(reward.gameObject, LayerMask.NameToLayer("Resolutions"));
                }
                else
                {
                    Debug.LogWarning("Collectible Parent is not assigned for the reward");
                }

                // Set the Position of the reward
                reward.transform.position = spawnLoc;
            }
            else
            {
                Debug.LogWarning("No reward has been assigned");
                // Destroy takes effect at the end of the frame, so the calling award method still
                // finishes.
                Destroy(gameObject);
            }
        }

        #endregion

        private void Awake()
        {
            // Ensure we have a character Assigned
            if (string.IsNullOrEmpty(characterName))
            {
                characterName = gameObject.name;
                if (characterName.Contains("(Clone)"))
                {
                    // Seven is the length of "(Clone)", which Instantiate appends to names; for
                    // example "Hero(Clone)" becomes "Hero".
                    characterName = characterName.Substring(0, characterName.Length - 7);
                }
            }

            if (MITEVIK.instance != null && !string.IsNullOrEmpty(characterName))
            {
                // Gem collectibles skip the card and mod setup below.
                if (GetComponent<RGemCollectible>())
                {
                    return;
                }

                if (card != null && mod != null)
                {
                    // Both branches show the card and hide the mod, so ownership does not change
                    // the starting view.
                    if (MITEVIK.instance.data.inventory.ContainsKey(characterName))
                    {
                        card.SetActive(true);
                        mod.SetActive(false);
                    }
                    else
                    {
                        card.SetActive(true);
                        mod.SetActive(false);
                    }
                }
            }
        }

        public void setLayerRecursively(GameObject tGO, int tLayer)
        {
            // Passing true includes inactive children, and the result also holds tGO's own
            // transform, so the root gets the layer as well.
            Transform[] children = tGO.GetComponentsInChildren<Transform>(true);
            foreach (Transform child in children)
            {
                child.gameObject.layer = tLayer;
            }
        }
    }
}
