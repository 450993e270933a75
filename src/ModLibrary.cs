/*
 * Looks up a mod prefab by name across rarity folders under "Mod Resources/Mod Library/", from
 * Common to Legendary, returning the first match. A miss logs a message and returns a new empty
 * GameObject rather than null.
 */
using UnityEngine;

public class ModLibrary : MonoBehaviour {

    static public string[] rarityFolderNames = {"Common", "Uncommon", "Rare", "Legendary"};

    static public GameObject getModObjectByName(string tName){
        foreach(string s in rarityFolderNames){
            Object[] tempObjArray = Resources.LoadAll("Mod Resources/Mod Library/" + s);
            foreach(Object o in tempObjArray){
                GameObject g = o as GameObject;
                if(g.name == tName){
                    return g;
                }
            }
        }
        Debug.Log("No mod named " + tName + " found.");
        return new GameObject();
    }
}
