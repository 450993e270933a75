/*
 * Holds the player's coins, gems, card inventory and mod inventory, and stores them with
 * BinaryFormatter in one file under Application.persistentDataPath. Setting coins or gems, or
 * adding or removing a mod, rewrites the whole file at once. loadData reads the file back through
 * a binder that accepts only this class and generic collections over string, bool and int, and
 * returns an empty instance when no file exists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.IO;

[System.Serializable]
public class RGameData 
{
    public Dictionary<string, bool> cardInventory;
	public Dictionary<string, int> modInventory;
	private int _coins, _gems;

	public int coins { 
		get {return _coins;} 
		// The setter saves on every change; deserialization fills the backing field directly, so
		// loading doesn't trigger a save.
		set {_coins = value; saveData();}
	}

	public int gems { 
		get {return _gems;} 
		set {_gems = value; saveData();}
	}

	private static string[] HISTORY = {"/prealphatest", "/alpha"};
	/// <summary>
	/// File name appended to the persistent data path; every save, load and delete uses it.
	/// </summary>
	public static string path = "/alpha";

	private sealed class SaveDataBinder : SerializationBinder
	{
		private static readonly string[] allowedArguments = {"System.String", "System.Boolean", "System.Int32"};

		/// <summary>
		/// Any other type makes Deserialize throw a SerializationException, so loadData fails
		/// instead of returning data.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(RGameData).FullName)
			{
				return typeof(RGameData);
			}
			if (assemblyName.StartsWith("mscorlib") && typeName.StartsWith("System.Collections.Generic.") && hasOnlyAllowedArguments(typeName))
			{
				return Type.GetType(typeName + ", " + assemblyName);
			}
			throw new SerializationException("Unexpected type in save data: " + typeName);
		}

		/// <summary>
		/// Checks the bracketed type arguments. Example: for Dictionary`2[[System.String, mscorlib,
		/// ...],[System.Int32, mscorlib, ...]], the split yields parts starting with System.String
		/// and System.Int32, both allowed and both from mscorlib. A name without "[[" has no
		/// arguments and passes.
		/// </summary>
		private static bool hasOnlyAllowedArguments(string typeName)
		{
			int start = typeName.IndexOf("[[");
			if (start < 0)
			{
				return true;
			}
			foreach (string part in typeName.Substring(start).Split('['))
			{
				string argument = part.Split(',')[0].Trim(']', ' ');
				// Empty parts come from the leading "[[" and are skipped.
				if (argument.Length == 0)
				{
					continue;
				}
				if (Array.IndexOf(allowedArguments, argument) < 0 || !part.Contains("mscorlib"))
				{
					return false;
				}
			}
			return true;
		}
	}

	public void saveData()
	{
		BinaryFormatter b = new BinaryFormatter();
		// File.Create overwrites any previous save.
		FileStream f = File.Create(Application.persistentDataPath + path);

		b.Serialize(f, this);
		f.Close();
	}

	public static void deleteData()
	{
		File.Delete(Application.persistentDataPath + path);
	}

	public static RGameData loadData() {
		if (File.Exists(Application.persistentDataPath + path))
		{
			BinaryFormatter b = new BinaryFormatter();
			b.Binder = new SaveDataBinder();
			using (FileStream f = File.Open(Application.persistentDataPath + path, FileMode.Open))
			{
				RGameData gameData = (RGameData)b.Deserialize(f);
				Debug.Log(gameData.coins);

				return gameData;
			}
		}

		return new RGameData();
	}
	

	/// <summary>
	/// Returns false and leaves coins unchanged when the balance is short; otherwise it deducts
	/// through the setter, which saves.
	/// </summary>
	public bool takeCoins(int amount)
	{
		if (amount > coins)
		{
			return false;
		}
		else
		{
			coins -= amount;
			return true;
		}
	}

	public void giveCoins(int amount)
	{
		coins += amount;
	}

	public bool takeGems(int amount)
	{
		if (amount > gems)
		{
			return false;
		}
		else
		{
			gems -= amount;
			return true;
		}
	}

	public void giveGems(int amount)
	{
		gems += amount;
	}

	/// <summary>
	/// Creates the dictionary on first use and counts copies per key.
	/// </summary>
	public void addMod(string tKey)
	{
		if (modInventory == null)
		{
			modInventory = new Dictionary<string, int>();
		}
		if (modInventory.ContainsKey(tKey))
		{
			modInventory[tKey]++;
		}
		else
		{
			modInventory.Add(tKey, 1);
		}
		saveData();
	}

	public void removeMod(string tKey)
	{
		if (modInventory != null && modInventory.ContainsKey(tKey))
		{
			// Removes the key when its count reaches 0 so empty entries don't stay in the save;
			// the save below runs even when the key wasn't present.
			int count = --modInventory[tKey];
			if (count <= 0)
			{
				modInventory.Remove(tKey);
			}
		}
		saveData();
	}
}
