/*
 * Finds card GameObjects kept as children of per-rarity folder objects, by name, at random, or at
 * random among cards the player does not own yet, and instantiates rarity-specific templates. The
 * folders array is indexed by the integer value of Rarity, so its order must match that enum.
 * rollRarity produces the Rarity that the random pickers take.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MITEVIK
{
    public class RCardLibrary : MonoBehaviour
    {
        public GameObject[] templates;
        public Dictionary<string, GameObject> templateDictionary;

        public Sprite energyStatSprite;
        public Sprite bloodPressureStatSprite;
        public Sprite moodStatSprite;
        public Sprite immunityStatSprite;
        public Sprite concentrationStatSprite;
        public Sprite sleepStatSprite;

        public GameObject[] folders;

        #region Functions

        public void Awake()
        {
        }

        /// <summary>
        /// Maps the four rarity names to templates by array position, so templates needs at least
        /// four entries, in Common, Uncommon, Rare, Legendary order; each call builds a new
        /// dictionary, so repeated calls never hit duplicate keys.
        /// </summary>
        private void init()
        {
            templateDictionary = new Dictionary<string, GameObject>();
            templateDictionary.Add("Common", templates[0]);
            templateDictionary.Add("Uncommon", templates[1]);
            templateDictionary.Add("Rare", templates[2]);
            templateDictionary.Add("Legendary", templates[3]);
        }

        public GameObject getCardByName(string tName)
        {
            GameObject returnCard = null;
            foreach (GameObject folder in folders)
            {
                for (int i = 0, l = folder.transform.childCount; i < l; i++)
                {
                    GameObject tempGO = folder.transform.GetChild(i).gameObject;
                    if (tempGO.name == tName)
                    {
                        returnCard = tempGO;
                        // break only leaves the current folder; later folders are still scanned,
                        // so a match in a later folder replaces an earlier one.
                        break;
                    }
                }
            }

            if (returnCard == null)
            {
                Debug.Log("getCardByName returning null! Oh no!!!");
            }

            return returnCard;
        }

        public GameObject getRandomCard(Rarity tRarity)
        {
            GameObject returnCard = null;
            GameObject tFolder = folders[(int) tRarity];
            // The int overload excludes the upper bound, so rand runs from 0 to childCount - 1.
            int rand = Random.Range(0, tFolder.transform.childCount);
            returnCard = tFolder.transform.GetChild(rand).gameObject;
            return returnCard;
        }

        public GameObject getRandomNewCard(Rarity tRarity, RPlayerData tData)
        {
            List<string> potentialCardNames = new List<string>();

            GameObject tFolder = folders[(int) tRarity];
            for (int i = 0, l = tFolder.transform.childCount; i < l; i++)
            {
                potentialCardNames.Add(tFolder.transform.GetChild(i).name);
            }

            foreach (string tKey in tData.inventory.Keys)
            {
                if (potentialCardNames.Contains(tKey))
                {
                    potentialCardNames.Remove(tKey);
                }
            }

            // Names the player already owns have been struck out; if none remain, every card of
            // this rarity is owned and an owned card is returned instead.
            if (potentialCardNames.Count <= 0)
            {
                return getRandomCard(tRarity);
            }

            // The pick rerolls until a name missing from inventory comes up; the check above
            // guarantees that at least one such card exists.
            GameObject returnCard = getRandomCard(tRarity);
            Debug.Log("OH NO ENTERING A WHIEL LOOOOOP");
            while (tData.inventory.ContainsKey(returnCard.name))
            {
                returnCard = getRandomCard(tRarity);
            }

            return returnCard;
        }

        /// <summary>
        /// Sums the entries cumulatively as per-rarity probabilities; the fourth entry is never
        /// read, since any roll above the first three sums is Legendary. Example: {0.6, 0.25, 0.1,
        /// 0.05} with roll 0.7 fails 0.6, passes 0.85 and returns UNCOMMON.
        /// </summary>
        public Rarity rollRarity(float[] tDistribution)
        {
            float roll = Random.Range(0f, 1f);
            if (roll <= tDistribution[0])
            {
                return Rarity.COMMON;
            }
            else if (roll <= tDistribution[0] + tDistribution[1])
            {
                return Rarity.UNCOMMON;
            }
            else if (roll <= tDistribution[0] + tDistribution[1] + tDistribution[2])
            {
                return Rarity.RARE;
            }
            else
            {
                return Rarity.LEGENDARY;
            }
        }

        public List<GameObject> getAllCards()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject folder in folders)
            {
                for (int i = 0, l = folder.transform.childCount; i < l; i++)
                {
                    list.Add(folder.transform.GetChild(i).gameObject);
                }
            }

            return list;
        }

        /// <summary>
        /// tRarity must be one of the four dictionary keys, or the lookup throws
        /// KeyNotFoundException; SetParent with false keeps the template's local transform.
        /// </summary>
        public GameObject instantiateTemplate(string tRarity, Transform tParent = null)
        {
            init();
            GameObject tempGO = Instantiate(templateDictionary[tRarity]);
            if (tParent)
            {
                tempGO.transform.SetParent(tParent, false);
            }

            return tempGO;
        }

        #endregion
    }
}
