/*
 * Awake hides this building unless the saved game data holds the card named by key. On the first
 * appearance it records key as unlocked and leaves the parent's animation running. On later loads
 * it stops the parent Animator instead.
 */
using UnityEngine;

public class LegendaryBuilding : MonoBehaviour {

    public string key;
    public bool isFirstAppearance;

    // Use this for initialization
    void Awake()
    {
        if (!RPizzacade.instance.gameData.hasCard(key))
            gameObject.SetActive(false);
        else
        {
            if (!RPizzacade.instance.gameData.unlockedBuildings.Contains(key))
            {
                RPizzacade.instance.gameData.unlockedBuildings.Add(key);
            } else
            {
                this.transform.parent.GetComponent<Animator>().Stop();
            }
        }


    }

}
