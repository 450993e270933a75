/*
 * Base for minigames: Awake links to the hosting RGame and its shared timer and sets the time
 * limit, OnEnable marks the minigame as running, and endMiniGame clears that flag and stops the
 * timer, which ends RGame's wait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RMinigame : RLevel {
    public int score = 0;
    public Timer timer;

    /// <summary>
    /// isSuccess starts false, so a minigame that never sets it counts as failed.
    /// </summary>
    public bool isRunning = false, isSuccess = false;

    public RGame game;
    
    public float timeLimit = 10f;

    protected override void Awake()
    {
        base.Awake();
        timer = (RPizzacade.instance.currentLevel as RGame).timer;
        timer.timeLimit = timeLimit;
        game = RPizzacade.instance.currentLevel as RGame;
    }

    void OnEnable()
    {
        isRunning = true;
    }

    public void endMiniGame()
    {
        isRunning = false;
        timer.forceStop = true;
    }


}
