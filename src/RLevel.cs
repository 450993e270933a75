/*
 * Base for scene controllers: it makes sure the RPizzacade object exists, registers the level as
 * current, and looks up direct children of its canvas or scene holder by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RLevel : MonoBehaviour {
    [Header("")]
    public Canvas canvas; //for UI
    public GameObject scene; //holder object for all level objects

    protected virtual void Awake()
    {
        if (RPizzacade.instance == null)
        {
            // The next line dereferences RPizzacade.instance, so the loaded prefab must set it
            // while being instantiated.
            Instantiate(Resources.Load("RPizzacade"));
            RPizzacade.instance.currentLevel = this;
        }
    }

    void Start()
    {
        // Without a holder, the level's own object is searched.
        if (scene == null) scene = gameObject;

        // Minigames skip this so the RGame hosting them stays the current level.
        if (!(this is RMinigame))
        {
            if (RPizzacade.instance != null) RPizzacade.instance.currentLevel = this;
        }
    }

    /// <summary>
    /// Searches direct children only and returns the first match, or null after logging.
    /// </summary>
    public GameObject getCanvasObjectByName(string tName)
    {
        if (canvas == null)
        {
            Debug.Log("No canvas to search!");
            return null;
        }
        else
        {
            for (int i = 0; i < canvas.transform.childCount; i++)
            {
                Transform trans = canvas.transform.GetChild(i);
                if (trans.name == tName)
                {
                    return trans.gameObject;
                }
            }
            Debug.Log("No matching canvas object named \"" + tName + "\" found!");
            return null;
        }
    }

    public GameObject getSceneObjectByName(string tName)
    {
        for (int i = 0; i < scene.transform.childCount; i++)
        {
            Transform trans = scene.transform.GetChild(i);
            if (trans.name == tName)
            {
                return trans.gameObject;
            }
        }
        Debug.Log("No matching scene object named \"" + tName + "\" found!");
        return null;
    }
}
