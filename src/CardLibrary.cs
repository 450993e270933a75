/*
 * Static helpers that load card prefabs through Resources.LoadAll from "Card Resources/Card
 * Library/" plus each rarity subfolder, in the order of rarityFolderNames. Nothing is cached, so
 * every call reloads the folders it needs. The nested dictionary built by
 * getRaritySortedCardDictionary feeds the name lists of getRaritySortedCardList. Name lookups
 * return the first match in folder order. On a miss they log a message and return a new empty
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardLibrary : MonoBehaviour {

    /// <summary>
    /// Search order is Common, Uncommon, Rare, Legendary, so a name found in an earlier folder
    /// hides the same name in a later one.
    /// </summary>
    static public string[] rarityFolderNames = {"Common", "Uncommon", "Rare", "Legendary"};

    /// <summary>
    /// Concatenates every folder's assets into one array, whose length is the total card count
    /// across all rarities.
    /// </summary>
    static public Object[] getAllCards(){
        List<Object> allCards = new List<Object>();
        foreach(string s in rarityFolderNames){
            Object[] tempObjArray = Resources.LoadAll("Card Resources/Card Library/" + s);
            allCards.AddRange(tempObjArray);
        }
        return allCards.ToArray();
    }

    static public GameObject getCardGameObjectByName(string tName){
        foreach(string s in rarityFolderNames){
            Object[] tempObjArray = Resources.LoadAll("Card Resources/Card Library/" + s);
            foreach(Object o in tempObjArray){
                GameObject g = o as GameObject;
                if(g.name == tName){
                    return g;
                }
            }
        }
        Debug.Log("No card named " + tName + " found.");
        // The returned object is never null: it is a fresh object placed in the active scene, so a
        // miss still yields a live object.
        return new GameObject();
    }

    //get all the card names
    static public List<string> getAllCardNames(){
        List<string> allCards = new List<string>();
        foreach(string s in rarityFolderNames){
            Object[] tempObjArray = Resources.LoadAll("Card Resources/Card Library/" + s);
            foreach(Object o in tempObjArray){
                allCards.Add((o as GameObject).name);
            }
        }
        return allCards;
    }

    /// <summary>
    /// Counts all assets loaded from the single folder named by tRarity, which should match an
    /// entry of rarityFolderNames.
    /// </summary>
    static public int countCardsInRarity(string tRarity){
        Object[] tempObjArray = Resources.LoadAll("Card Resources/Card Library/" + tRarity);
        return tempObjArray.Length;
    }

    static public Dictionary<string,Dictionary<string, GameObject>> getRaritySortedCardDictionary(){
        Dictionary<string,Dictionary<string, GameObject>> raritySortedCards = new Dictionary<string, Dictionary<string,GameObject>>();
        //for every rarity...
        foreach(string s in rarityFolderNames){
            //make a new rarity dictionary for this section...
            Dictionary<string, GameObject> rarityDict = new Dictionary<string, GameObject>();
            //get all the objects from the resources...
            Object[] tempObjArray = Resources.LoadAll("Card Resources/Card Library/" + s);
            //for each of the objects...
            foreach(Object o in tempObjArray){
                GameObject g = (GameObject)o;//turn them from objects into gameobjects
                // Two prefabs with the same name in one folder make Add throw, while the same name
                // in different folders is kept because each rarity gets its own dictionary.
                rarityDict.Add(g.name,g);//add them to our dictionary with their rarity and their name as names
            }
            raritySortedCards.Add(s,rarityDict);//add the rarity's dictionary to the big dictionary
        }
        return raritySortedCards;
    }

    /// <summary>
    /// Keeps only the keys of the nested dictionary, giving each rarity the list of its card names.
    /// </summary>
    static public Dictionary<string,List<string>> getRaritySortedCardList(){
        Dictionary<string,Dictionary<string, GameObject>> raritySortedCards = getRaritySortedCardDictionary();
        Dictionary<string,List<string>> returnDict = new Dictionary<string, List<string>>();
        foreach(string s in raritySortedCards.Keys){
            List<string> tempList = new List<string>();
            foreach(string k in raritySortedCards[s].Keys){
                tempList.Add(k);
            }
            returnDict.Add(s,tempList);
        }
        return returnDict;
    }

    static public GameObject getRandomCard(){
        Object[] objs = getAllCards();
        // Integer Random.Range excludes the upper bound, so with 12 cards the index runs 0 to 11
        // and every card is equally likely whatever its rarity.
        return objs[Random.Range(0,objs.Length)] as GameObject;
    }

    static public GameObject getCardByName(string tName){
        Object[] objs = getAllCards();
        foreach(Object o in objs){
            if((o as GameObject).name == tName){
                return (o as GameObject);
            }
        }
        Debug.Log("No card by name " + tName + " found.");
        return new GameObject();
    }

}
