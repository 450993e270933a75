/*
 * Drives the main menu. On Awake it lists owned mods as equip buttons, hides the store until a
 * game has been played and the gallery until cards exist, unlocks and animates generic buildings
 * by card count, and runs the tutorial dialogue when enabled. Choosing a mod marks it with full
 * opacity. Starting a game copies the chosen mod across the scene load in RPizzacade.equippedMod,
 * then loads RGame after a five-second loading screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;

public class RMain : RLevel {

    [System.Serializable]
    public class ModifierEvent : UnityEvent<RModifier> { }

    public string[] tutorialScript;
    public GameObject buildingSpawnerPrefab;
    public Button game, store;

    //mod ui
    public Animation animModUI;
    public GameObject modUI;
    public RectTransform modContentHolder;
    public RModifier equippedMod = null;
    private List<GameObject> selectableMods;

    //sounds
    public AudioSource bgm, selected, deselected;
    public RPlayerData data;
    public GameObject gallery;

    public GameObject genericBuildings, legendaryBuildings;
    public int genericBuildingCount = 0;

    public ModifierEvent onZenlebex;

    public Text dialogueBox;
    public bool touchDown;
    

    public GameObject dialogueObject;

    public GameObject loadingScreen;

    /// <summary>
    /// Wraps each newly unlocked building in a spawner. When called from Awake,
    /// data.genericBuildings still holds the previous count, so only indices from that count upward
    /// are visited. Example: a previous count of 1 and a new count of 2 animate child 1 only.
    /// </summary>
    public void animateBuildingsIn()
    {
        int count = genericBuildings.transform.childCount;
        // Goes downward because each building moves into its spawner, which is appended as the
        // last sibling, so lower indices are unaffected.
        for (int i = count - 1; i >= 0 + data.genericBuildings; i--)
        {
            GameObject tempGO = genericBuildings.transform.GetChild(i).gameObject;
            if (tempGO.activeSelf)
            {
                GameObject tempSpawner = Instantiate(buildingSpawnerPrefab);
                tempSpawner.transform.SetParent(tempGO.transform.parent);
                tempSpawner.transform.position = tempGO.transform.position;
                tempGO.transform.SetParent(tempSpawner.transform);
                if (tempGO.activeSelf) tempSpawner.SetActive(true);
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Mod buttons are built before data is assigned, straight from gameData.
        if (RPizzacade.instance.gameData.mods != null && RPizzacade.instance.gameData.mods.Count > 0)
        {
            populateModUI();
        }
        data = RPizzacade.instance.gameData;
        if (data != null)
        {
            if (!data.hasPlayedGame)
            {
                store.gameObject.SetActive(false);
            }
            // Total number of cards across all lists in data.cards.
            int tempCount = 0;
            foreach (List<string> ts in data.cards.Values)
            {
                tempCount += ts.Count;
            }
            if (tempCount == 0)
            {
                gallery.SetActive(false);
            }
            // One generic building unlocks for every 5 cards. Example: 12 cards unlock 2. Capped at
            // the number of buildings, as GetChild throws past the last child.
            tempCount = Math.Min(tempCount / 5, genericBuildings.transform.childCount);
            for (int i = 0; i < tempCount; i++)
            {
                genericBuildings.transform.GetChild(i).gameObject.SetActive(true);
            }
            animateBuildingsIn();
            // Stored after animateBuildingsIn so a later visit animates only buildings unlocked
            // after this one.
            data.genericBuildings = tempCount;
        }

        Debug.Log("Checking for tut mode.");
        Debug.Log(data.isTutorialMode) ;
        if (data.isTutorialMode) {
            Debug.Log("Starting coroutine.");
            StartCoroutine(tutorialMain());
        }
    }

    void Update ()
        {
            // True only on the frame the button goes down; readDialogue polls it after Update has
            // run.
            if (Input.GetMouseButtonDown(0)) {
                touchDown = true;
            } else {
                touchDown = false;
            }
            
        }
    
    /// <summary>
    /// Types the line at one character per 0.02 s, then waits for a click; clicks during typing are
    /// not counted.
    /// </summary>
    public IEnumerator readDialogue(string tString) {
        char[] tempCharArray = tString.ToCharArray();
        dialogueBox.text = string.Empty;

        foreach(char c in tempCharArray) {
            dialogueBox.text+= c;
            yield return new WaitForSeconds(0.02f);
        }

        while (!touchDown) {
            yield return null;
        }
    }

    public void toggleDialogue() {
        dialogueObject.SetActive(!dialogueObject.activeSelf);
    }

    public IEnumerator tutorialMain() {

        // toggleDialogue flips the object, so the dialogue must start hidden to be shown here and
        // hidden again at the end.
        toggleDialogue();

        int tempCount = tutorialScript.Length;

        for (int i = 0 ; i < tempCount;i++) {
            
                // Lines play in order, each waiting for its own click.
                yield return StartCoroutine(readDialogue(tutorialScript[i]));
            
        }
        yield return null;
        toggleDialogue();

    }

    void setSelectableMods()
    {
        selectableMods = new List<GameObject>();
        int ConCount = modContentHolder.transform.childCount;
        for (int i = 0; i < ConCount; i++)
        {
            selectableMods.Add(modContentHolder.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Adds one equip button per owned copy; for example, a count of 3 gives three buttons. Each
    /// starts at 75% opacity, which UEtoggleModifierEquip reads as unequipped.
    /// </summary>
    void populateModUI()
    {
        Dictionary<string, int> tempDict = RPizzacade.instance.gameData.mods;
        if (tempDict == null)
        {
            Debug.Log("TODO: No mods available indicator.");
        }
        else
        {
            foreach (KeyValuePair<string, int> pairs in tempDict)
            {
                for (int i = 0; i < pairs.Value; i++)
                {
                    GameObject tempInstance = Instantiate(ModLibrary.getModObjectByName(pairs.Key));
                    Button b = tempInstance.AddComponent<Button>();
                    formatToEquip(tempInstance, b);
                    RectTransform tempRT = tempInstance.GetComponent<RectTransform>();
                    tempRT.SetParent(modContentHolder, false);
                    tempInstance.GetComponent<MaskableGraphic>().color = new Color(1f,1f,1f, 0.75f);
                    
                }
            }
        }
    }

    public void formatToEquip(GameObject tGO, Button tButton)
    {
        RModifier tempRM = tGO.GetComponent<RModifier>(); 
        // The lambda captures this instance's RModifier, so each button toggles its own copy.
        tButton.onClick.AddListener(() => {UEtoggleModifierEquip(tempRM);});
    }

    /// <summary>
    /// With no mod buttons it starts the game directly; otherwise it opens or closes the mod panel,
    /// disabling the game and store buttons while the panel is open.
    /// </summary>
    public void toggleModUI()
    {
        if (modContentHolder.transform.childCount == 0)
        {
            Debug.Log("hello?");
            startGame();
        }
        else
        {
            if (!modUI.activeSelf)
            {
                modUI.SetActive(true);
                game.interactable = false;
                store.interactable = false;
                selected.Play();
            }
            else
            { 
                modUI.SetActive(false);
                game.interactable = true;
                store.interactable = true;
                deselected.Play();
            }
        }
    }

    public void toGallery()
    {
        SceneManager.LoadScene("RGallery");
    }


    public void startGame()
    {
        Debug.Log ("Instantiate once, instantiate.... once.");
        // The chosen mod is cloned and kept through the scene load; RGame reads
        // RPizzacade.equippedMod when it starts a fresh run.
        if (equippedMod != null) {
            GameObject tempGO = (GameObject)Instantiate(equippedMod.gameObject);
            DontDestroyOnLoad(tempGO);
            RPizzacade.instance.equippedMod = tempGO.GetComponent<RModifier>();
        }
            
        StartCoroutine(loadingScreenBuffer());
        
        // Set right away, while the scene load is still 5 s off.
        if (!data.hasPlayedGame)
        {
            data.hasPlayedGame = true;
        }
    }

    IEnumerator loadingScreenBuffer() {
        loadingScreen.SetActive(true);
        bgm.Stop();

        yield return new WaitForSeconds(5f);
        RPizzacade.instance.loadLevel("RGame");
    }

    public void loadStore()
    {
        RPizzacade.instance.loadLevel("RStore");
    }
    

    /// <summary>
    /// Equips the clicked mod if it is dimmed, dimming any previously equipped one, or unequips it
    /// if it is already opaque, so at most one mod is opaque at a time.
    /// </summary>
    public void UEtoggleModifierEquip(RModifier tModifier)
    {
        // Works through the current level, which must be an RMain when the panel is clicked.
        RMain tRMain = (RMain)RPizzacade.instance.currentLevel;
        MaskableGraphic g = tModifier.gameObject.GetComponent<MaskableGraphic>();
        if (g.color.a < 1f)
        {
            if (tRMain.equippedMod != null)
            {
                tRMain.equippedMod.gameObject.GetComponent<MaskableGraphic>().color = new Color(1f, 1f, 1f, 0.75f);
            }
            tRMain.equippedMod = tModifier;
            g.color = new Color(1f, 1f, 1f, 1f);
            tRMain.selected.Play();
        }
        else
        {
            tRMain.equippedMod = null;
            g.color = new Color(1f, 1f, 1f, 0.75f);
            tRMain.deselected.Play();
        }
    }
}
