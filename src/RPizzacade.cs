/*
 * The persistent game root. Awake registers the static instance, keeps it alive across scene
 * loads, fills in unset manager references from child components and loads the saved player data.
 * Scene changes go through loadLevel, which first destroys any temporary canvas and the current
 * level, or through fadeLevelIn, which fades a curtain graphic from opaque to clear. Player data
 * is saved when the app pauses or quits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RPizzacade : MonoBehaviour {
	public Dictionary<string, Dictionary<string, GameObject>> masterCardDictionary;

	public bool isDebug;

	public static RPizzacade instance;
	
	[Header("Manager Components")]
	public RLevel currentLevel;
	public GameObject currentLevelCanvas;
	public RCanvasManager canvasManager;
	public RSoundManager soundManager;
	public RCameraManager cameraManager;
	public RPlayerData gameData;

	[Header("Carriers")]
	public RModifier equippedMod;	// For now, only 1 mod per carry is necessary. This can later be
									// turned into a list if necessary, with upgrade levels attached
									// to each one.
	bool isReset;

	/// <summary>
	/// Spawns the prefab named RPizzacade from a Resources folder, and its Awake then sets the
	/// static instance.
	/// </summary>
	public static void createInstance()
	{
		Instantiate(Resources.Load("RPizzacade"));
	}

	// _DEBUG
	void Update()
	{
		// A four-finger touch wipes the save file and reloads the defaults, only once per instance
		// because isReset stays set.
		if (!isReset && Input.touchCount == 4)
		{
			isReset = true;

			RPlayerData.deleteData();
			gameData = RPlayerData.loadData();
		}
	}

	void Awake()
	{
		isReset = false;
		instance = this;
		DontDestroyOnLoad(instance);	// Persist between scenes

		// Set references to Singletons
		
		if (canvasManager == null)
		{
			canvasManager = GetComponentInChildren<RCanvasManager>();
		}

		if (soundManager == null)
		{
			soundManager = GetComponentInChildren<RSoundManager>();
		}

		if (cameraManager == null)
		{
			cameraManager = GetComponentInChildren<RCameraManager>();
		}

		// Load game data
		gameData = RPlayerData.loadData();

		// In debug mode the save is wiped before play and the tutorial is switched off.
		if (isDebug)
		{
			testStuff();

			gameData.isTutorialMode = false;
		}
	}

	public void testStuff()
	{
		// This function is meant to generate/load what is necessary for debugging purposes

		RPlayerData.deleteData();

		gameData = RPlayerData.loadData();
	}

	// ------------------------------------------------
	// Scene Loading Stuff
	// ------------------------------------------------

	public void loadLevel(string tLevelName)
	{
		if (canvasManager.tempCanvas != null)
		{
			Destroy(canvasManager.tempCanvas.gameObject);
		}

		if (currentLevel != null)
		{
			Destroy(currentLevel);
		}

		Application.LoadLevel(tLevelName);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == true)
		{
			// do your pause stuff
			gameData.saveData();
		}
	}

	void OnApplicationQuit()
	{
		gameData.saveData();
	}
	
	public static GameObject findChildGameObjectByName(GameObject tParent, string tName)
	{
		// Starts as the parent, so the parent itself comes back when no child matches. Only direct
		// children are searched, and with several matches the last one wins.
		GameObject child = tParent;

		for(int i = 0; i < tParent.transform.childCount; ++i)
		{
			GameObject tGo = tParent.transform.GetChild(i).gameObject;

			if (tGo.name == tName)
			{
				child = tGo;
			}
		}

		if (child == tParent)
		{
			Debug.Log("No child of that name found!");
		}

		return child;
	}

	// Screen fade -------------------------
	public void callFadeLevelIn(string tName)
	{
		StartCoroutine(fadeLevelIn(tName));
	}

	public IEnumerator fadeLevelIn(string tName)
	{
		// The curtain is made opaque right after the load request and then fades out over the
		// following frames.
		Application.LoadLevel(tName);
		
		UnityEngine.UI.MaskableGraphic mask = curtain.GetComponent<UnityEngine.UI.MaskableGraphic>();
		mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, 1f);	// set opaque alpha as default
		
		float tempAlphaTrackValue = 1f;
		float tempDuration = 1f;
		while(tempAlphaTrackValue > 0) {
			// Alpha falls by deltaTime over tempDuration, so a duration of 1 gives a fade of about
			// one second, clamped at zero so the loop ends.
			tempAlphaTrackValue -= 1f * Time.deltaTime / tempDuration;
			if(tempAlphaTrackValue <= 0f)tempAlphaTrackValue = 0f;
			mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, tempAlphaTrackValue);
			
			yield return null;
		}

		yield return null;
	}

	public GameObject curtain;
}
