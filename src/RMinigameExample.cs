/*
 * Test minigame: a left click ends it, and a right click toggles and logs isSuccess, which starts
 * false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime;
using System.Runtime.CompilerServices;

public class RMinigameExample : RMinigame {

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("Ending minigame.");
            endMiniGame();
        }
        if (Input.GetMouseButtonDown(1))
        {
            Debug.Log("isSuccess = " + (isSuccess = !isSuccess));
        }
    }
}
