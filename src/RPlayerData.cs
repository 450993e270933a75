/*
 * A serializable player save holding coins, gems, owned cards grouped by rarity, mod counts, store
 * state and building state. The whole object is written with BinaryFormatter to a file under the
 * persistent data path. loadData reads it back, or returns a fresh default when no file exists.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using System;

[System.Serializable]
public class RPlayerData {
	// This class serves as a class for storing in-game data for modifying and referencing
	// within RPizzacade that will be saved

	// Resource vars
	public int coins;
	public int coinsInvested;
	public int gems;

	// save data
	public static string path = "/" + "alpha";

	public int genericBuildings;

	public bool isTutorialMode = true;	// FALSE IN FINAL GAME
	
	public Dictionary<string, List<string>> cards = new Dictionary<string, List<string>>();
	public Dictionary<string, int> mods = new Dictionary<string, int>();

	// _Stores
	public DateTime nextSwitchDate;
	public List<string> featuredCardList;

	public List<string> unlockedBuildings = new List<string>();

	// Bool for saving
	public bool hasPlayedGame;

	// ---------------------

	public RPlayerData()
	{
		// Is just a regular, normal.... default player save instance

		cards = new Dictionary<string, List<string>>();

		// Creates an empty list for each rarity name, so addCard can index cards by any of those
		// rarities without a missing-key check.
		foreach(string s in CardLibrary.rarityFolderNames)
		{
			cards.Add(s, new List<string>());
		}
	}

	public bool addCard(string tRarity, string tName)
	{
		// Cards are unique within a rarity, so a duplicate is rejected with false and nothing
		// changes.
		if (!cards[tRarity].Contains(tName))
		{
			cards[tRarity].Add(tName);

			return true;
		}
		else
		{
			Debug.Log("Card already owned!");

			return false;
		}
	}

	// MODS
	public void addMod(string tKey)
	{
		if (mods == null)
		{
			mods = new Dictionary<string, int>();
		}

		// Mods are counted: adding an existing key raises its count, and a new key starts at 1.
		if (mods.ContainsKey(tKey))
		{
			mods[tKey]++;
		}
		else
		{
			mods.Add(tKey, 1);
		}
	}

	public void removeMod(string tKey)
	{
		if (mods == null)
		{
			mods = new Dictionary<string, int>();
		}

		if (mods.ContainsKey(tKey))
		{
			mods[tKey]--;

			// A count reaching zero removes the key, so mods holds only mods still owned.
			if (mods[tKey] <= 0)
			{
				mods.Remove(tKey);
			}
		}
		else
		{
			Debug.Log("Mod ID: " + tKey + " not found!");
		}
	}

	public void saveData()
	{
		// Save yer shit holmes

		BinaryFormatter bf = new BinaryFormatter();
		// File.Create overwrites any earlier save.
		FileStream file = File.Create (Application.persistentDataPath + RGameData.path);
		bf.Serialize(file, this);
		file.Close();

		Debug.Log("Data saved!");
	}

	public static void deleteData()
	{
		File.Delete(Application.persistentDataPath + RGameData.path);
	}
	
	public static RPlayerData loadData()
	{
		if (File.Exists(Application.persistentDataPath + RGameData.path)) 
		{
			BinaryFormatter bf = new BinaryFormatter();
			using (FileStream file = File.Open (Application.persistentDataPath + path, FileMode.Open))
			{
				RPlayerData data = (RPlayerData)bf.Deserialize(file);

				return data;
			}
		} 
		else
		{
			return new RPlayerData();
		}
	}

	// utility

	public bool hasCard(string tName)
	{
		// Searches every rarity list, so a name owned under any rarity counts.
		foreach (string key in cards.Keys)
		{
			if (cards[key].Contains(tName))
			{
				return true;
			}
		}
		
		return false;
	}

	public List<string> getOwnedCards()
	{
		List<string> tList = new List<string>();
		
		// Flattens all rarities into one list, with cards grouped by rarity.
		foreach (string key in cards.Keys)
		{
			foreach(string id in cards[key])
			{
				tList.Add(id);	// Add New Card
			}
		}
		
		return tList;
	}

	public void displayAllProperties()
	{
	}
}
