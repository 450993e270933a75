/*
 * Holds the player's saved progress (card counts, tutorial flags, store and ad timers, currencies,
 * trivia history and scores) as one serializable object kept in a single file under
 * Application.persistentDataPath. loadData returns a fresh default instance when the file is
 * missing, and otherwise deserializes it through RPlayerDataBinder, which throws on any type
 * outside its allowed set. addCard looks the card up in the shared collectible library, reports
 * its rarity to the achievement component, then raises its count. Changes stay in memory until
 * saveData overwrites the whole file.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace MITEVIK
{
[Serializable]
public class RPlayerData
{
		/// <summary>
		/// Appended straight onto persistentDataPath, so the leading slash yields a file called
		/// data inside that folder.
		/// </summary>
		public static string path="/data";

		#region Card Data
		public List<string> alreadyIntroduced = new List<string>();
		public List<int> alreadyIntroducedDefaultBuildings = new List<int>();
		public List<string> alreadyIntroducedCards = new List<string>();
		public List<string> disabledTutorials = new List<string>();
		/// <summary>
		/// Maps card name to the number of copies owned.
		/// </summary>
		public Dictionary<string,int> inventory = new Dictionary<string,int>();
		public bool isSecondBoot;
		#endregion

		#region Settings
		public bool isTutorialModeEnabled=true;

		public bool isFirstGameTutorial = true;
		public bool isFirstStoreTutorial = true;
		public bool isFirstStoreInStoreTutorial = true;
		public bool isStoreTutorialPartTwo = true;
		public bool isFirstGalleryTutorial = true;
		public bool isFirstGalleryInGalleryTutorial = true;
		public bool isFirstModifierTurtorial = true;
		#endregion

		#region Player stats
		public bool isStoreDebug;
		public DateTime lastDailyCollectedDate;
		public int dailyCollectedIndex;
		public bool isStoreUnlocked;
		public bool isGalleryUnlocked;
		public int numCardsUnlocked;
		public DateTime nextDYKAvailable;

		/** Rotating inventory is a pretty key/value list of card names once they're purchased and when/if they are available again in the store.
		 * If the time in the date column (value) is still past the current time then the item can not be purchased
		 */
		public Dictionary<string,DateTime> rotatingInventory;
		public DateTime nextInventoryAvailable;
		public bool[] vendorPurchasedSlots;
		public string[] vendorCardNames;

		public int adCycle;
		public DateTime nextAdAvailable;
		public bool receivedGems;
		public bool receivedCoins;
		public bool boughtLottery;
		public bool boughtVendor;
		public int coins;
		public int gems;
		public bool NOTisFirstDYKTutorial;
		public bool isDailyEligible;
		public List<TriviaItem> gameshowHistory;
		public List<RScoreEntry> highScores;
		#endregion

		public void saveData(){
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Create (Application.persistentDataPath + path);

			Debug.Log("Data Saved!");
			bf.Serialize(file, this);
			file.Close ();
		}
		public static void deleteData(){
			File.Delete (Application.persistentDataPath + path);
		}

		public void addCard(string tName){
			RCollectible RC = MITEVIK.instance.collectibleLibrary.getCardByName(tName);

			Rarity rarity = RC.rarity;

			Debug.Log("Card awarded: " + tName + "\nCard rarity: " + rarity.ToString());
			MITEVIK.instance.gpgAchievements.awardCardAchievement(rarity);

			if (!inventory.ContainsKey(tName)) {
				inventory.Add(tName,1);
			} else {
				inventory[tName]=inventory[tName]+1;
			}
			// Counts distinct names, not copies: adding the same card twice leaves {name: 2} and
			// numCardsUnlocked 1.
			numCardsUnlocked=inventory.Keys.Count;
		}

		public void removeCard(string tName){

			if (inventory[tName]>1) {
				inventory[tName]=inventory[tName]-1;
			}

		}

		public void addTriviaItem(TriviaItem tTI){
			// The list is created on first use because a new instance or an older save can hold
			// null here.
			if (gameshowHistory==null) {
				gameshowHistory=new List<TriviaItem>();
			}
			gameshowHistory.Add(tTI);
		}

	

		public static RPlayerData loadData(){
			if (File.Exists (Application.persistentDataPath + path)) {
				BinaryFormatter bf = new BinaryFormatter ();
				// Set before Deserialize so that every type name read from the stream goes through
				// BindToType.
				bf.Binder = new RPlayerDataBinder();
				FileStream file = File.Open (Application.persistentDataPath + path,  FileMode.Open);
				RPlayerData rpd;
				try {
					rpd = (RPlayerData)bf.Deserialize(file);
				} finally {
					file.Close ();
				}
				return (rpd);
			}
			return (new RPlayerData());
		}
}

	/** Only lets the save file bring back the game's own types, plain values and generic collections of them. */
	sealed class RPlayerDataBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName){
			// With throwOnError false an unknown name gives null, which is rejected the same way
			// as a disallowed type.
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if (type == null || !isAllowed(type)) {
				throw new SerializationException("Type not allowed in save data: " + typeName);
			}
			return type;
		}

		/// <summary>
		/// Recursive: an array is judged by its element type, and a generic type needs every type
		/// argument allowed before the type itself is checked; for Dictionary&lt;string,int&gt;,
		/// string and int pass, then Dictionary must be in object's assembly under
		/// System.Collections.Generic.
		/// </summary>
		static bool isAllowed(Type tType){
			if (tType.IsArray) {
				return isAllowed(tType.GetElementType());
			}
			if (tType.IsGenericType) {
				foreach (Type arg in tType.GetGenericArguments()) {
					if (!isAllowed(arg)) {
						return false;
					}
				}
			}
			if (tType.Assembly == typeof(RPlayerData).Assembly) {
				return true;
			}
			// DateTime, TimeSpan and decimal are listed by name because IsPrimitive is false for
			// them.
			if (tType.IsPrimitive || tType.IsEnum || tType == typeof(string) || tType == typeof(DateTime) || tType == typeof(TimeSpan) || tType == typeof(decimal)) {
				return true;
			}
			return tType.Assembly == typeof(object).Assembly && tType.Namespace == "System.Collections.Generic";
		}
	}
}
