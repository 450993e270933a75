/*
 * Shows the bonus roulette's tier and award text. displayAt hides every entry of rarityRolls and
 * shows the one at the Rarity's numeric value, so the array must follow the enum's order.
 * setAwardText writes one string to both award labels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MITEVIK {
    public class RGameBonusRoll : MonoBehaviour {
        public GameObject[] rarityRolls;

        public GameObject coinAward;
        public GameObject gemAward;

        public Text awardText;
        public Text awardDropText;

        public void displayAt(Rarity tIndex) {
            int tempIndex = (int) tIndex;


            for(int i = 0; i < rarityRolls.Length; i++) {
                rarityRolls[i].SetActive(false);
            }
            rarityRolls[tempIndex].SetActive(true);
        }

        public void setAwardText(string tString) {
            awardText.text = tString;
            awardDropText.text = tString;
        }
    }
}
