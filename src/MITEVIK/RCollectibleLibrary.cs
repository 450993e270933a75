/*
 * Indexes collectible characters kept as children of four per-rarity parent transforms, addressed
 * by the integer value of Rarity. It reports whether the inventory holds every card of a rarity,
 * picks random cards that can be limited to unowned ones, and finds cards by name. These lookups
 * read the shared MITEVIK player data, so that instance must exist first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MITEVIK
{
    public class RCollectibleLibrary : MonoBehaviour
    {
        public Transform[] rarityParents;
        public RCollectible gemRewardTemplate;

        #region Functions

        private void Awake()
        {
            // Assign parents if not assigned (an array left empty in the inspector)
            if (rarityParents == null || rarityParents.Length == 0)
            {
                rarityParents = new Transform[4];
                // Children become the parents only when there are exactly four of them; otherwise
                // the new array holds four nulls.
                if (transform.childCount == 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        rarityParents[i] = transform.GetChild(i);
                    }
                }
            }
        }

        public List<GameObject> getAllCards()
        {
            List<GameObject> allCards = new List<GameObject>();
            foreach (Transform tParent in rarityParents)
            {
                for (int i = 0, l = tParent.childCount; i < l; i++)
                {
                    GameObject tempGO = tParent.GetChild(i).gameObject;
                    tempGO.name = tParent.GetChild(i).name;
                    // Listing a card also activates it.
                    tempGO.SetActive(true);
                    allCards.Add(tempGO);
                }
            }

            return allCards;
        }

        /// <summary>
        /// True only when the name of every child under that rarity's parent is an inventory key; a
        /// parent with no children returns true.
        /// </summary>
        public bool isCollectionComplete(Rarity tRarity)
        {
            RPlayerData data = MITEVIK.instance.data;
            Transform tParent = rarityParents[(int) tRarity];
            for (int i = 0, l = tParent.childCount; i < l; i++)
            {
                Transform tempTransform = tParent.GetChild(i);
                if (!data.inventory.ContainsKey(tempTransform.name))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     Assumes that there is at least one card of the given rarity
        /// </summary>
        public RCollectible getRandomCard(Rarity tRarity = Rarity.NULL, bool tIsNew = false)
        {
            // Clearing tIsNew when every card is owned keeps the reroll loop below from spinning
            // forever.
            if (tIsNew && isCollectionComplete(tRarity))
            {
                tIsNew = false;
            }

            // if rarity definied
            if (tRarity != Rarity.NULL)
            {
                RPlayerData data = MITEVIK.instance.data;
                Transform tParent;
                int roll;
                Transform tempTransform;
                // With tIsNew false, one roll is taken; with it true, rolls repeat until a child
                // whose name is not in inventory comes up.
                do
                {
                    tParent = rarityParents[(int) tRarity];
                    int childCount = tParent.childCount;
                    roll = Random.Range(0, childCount);
                    tempTransform = tParent.GetChild(roll);
                    if (!data.inventory.ContainsKey(tempTransform.name))
                    {
                        tIsNew = false;
                    }
                } while (tIsNew);

                return tempTransform.GetComponent<RCollectible>();
            }

            // With no rarity given, one of the four parents is chosen uniformly (the int Range
            // excludes 4), then a child within it; tIsNew has no effect on this path.
            Transform tempP = rarityParents[Random.Range(0, 4)];
            int tempC = tempP.childCount;
            int tempR = Random.Range(0, tempC);
            Transform tempT = tempP.GetChild(tempR);
            return tempT.GetComponent<RCollectible>();
        }

        public RCollectible getCardByName(string tName)
        {
            foreach (Transform tParent in rarityParents)
            {
                for (int i = 0, l = tParent.childCount; i < l; i++)
                {
                    Transform tempTransform = tParent.GetChild(i);
                    if (tName == tempTransform.name)
                    {
                        return tempTransform.GetComponent<RCollectible>();
                    }
                }
            }

            Debug.Log("No collectible by name \"" + tName + "\" found!");
            // A placeholder collectible of that name, on its own new GameObject.
            GameObject tempGO = new GameObject(tName);
            // AddComponent runs RCollectible.Awake, which finds characterName empty and copies the
            // GameObject name, so the placeholder's characterName is tName.
            return tempGO.AddComponent<RCollectible>();
        }

        public static GameObject instantiateCollectible(GameObject tGO)
        {
            GameObject tempGO = Instantiate(tGO);
            // Restores the source name, since Instantiate adds "(Clone)"; the copy needs at least
            // two children, with the first shown and the second hidden.
            tempGO.name = tGO.name;
            tempGO.transform.GetChild(0).gameObject.SetActive(true);
            tempGO.transform.GetChild(1).gameObject.SetActive(false);
            return tempGO;
        }

        #endregion
    }
}
