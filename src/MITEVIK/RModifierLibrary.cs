using UnityEngine;

namespace MITEVIK {
    public class RModifierLibrary : MonoBehaviour {
        public GameObject[] templates;
        public Sprite energyStatSprite, bloodPressureStatSprite, moodStatSprite, immunityStatSprite, concentrationStatSprite, sleepStatSprite;
        public GameObject[] folders;

        // Creates new modifier template and parent to specified transform
        public GameObject instantiateTemplate(Rarity tRarity, Transform tParent = null) {
            // Template order must follow the Rarity enum values, because the value is used as an
            // array index.
            GameObject tempObject = Instantiate(templates[(int) tRarity]);  

            if (tParent) {
                tempObject.transform.SetParent(tParent, false);
            }

            return tempObject;
        }

        // Finds and returns modifier with exact same name as parameter
        public GameObject getModByName(string tName) {
            // Check if converted from string to gameobject, thereby adding '(Clone)' to it's name
            if(tName.Contains("(Clone)")) {
                tName = tName.Substring(0, tName.Length - 7); // Remove last 7 characters from string
            }

            foreach(GameObject folder in folders) {
                for(int i = 0, len = folder.transform.childCount; i < len; i++) {
                    GameObject go = folder.transform.GetChild(i).gameObject;

                    if(tName == go.name) {
                        return go;
                    }
                }
            }

            Debug.Log("Could not find specified modifier in modlibrary." + tName);
            // Never returns null; an unknown name gives a new empty GameObject in the scene with
            // that name.
            return new GameObject(tName);
        }
    }
}
