/*
 * Sets a collectible's shop price from its rarity: common 20, uncommon 80, rare 150, legendary
 * 300, and shows it in costText.
 */
using UnityEngine;

namespace MITEVIK {
    public class ROliveItem : MonoBehaviour {
        public static int commonCost = 20;
        public static int uncommonCost = 80;
        public static int rareCost = 150;
        public static int legendaryCost = 300;

        public int cost;
        public TMPro.TextMeshPro costText;

        public void setPrice(RCollectible tCollectible) {
            // Without a MITEVIK instance, neither the cost nor its text is changed.
            if (MITEVIK.instance != null) {
                bool alreadyCollected = MITEVIK.instance.data.inventory.ContainsKey(tCollectible.characterName);

                int price = 0;

                switch (tCollectible.rarity) {
                    case Rarity.COMMON:
                        price = commonCost;
                        break;
                    case Rarity.UNCOMMON:
                        price = uncommonCost;
                        break;
                    case Rarity.RARE:
                        price = rareCost;
                        break;
                    case Rarity.LEGENDARY:
                        price = legendaryCost;
                        break;
                    // Any other rarity falls through with price 0, so the item shows a cost of 0.
                    default:
                        break;
                }

                this.cost = price;
                costText.text = this.cost.ToString();
            }
        }
    }
}
