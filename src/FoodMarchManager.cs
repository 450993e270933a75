using UnityEngine;
using TMPro;

/// <summary>
/// Food March minigame: foods march onto two platforms the player drags up and down, and each must
/// reach a catcher whose effect it has. foodsToWin catches win; a wrong catch or the time-out loses.
/// </summary>
public class FoodMarchManager : MITEVIK.RMinigame
{
    [Header("Food March")]
    public int foodsToWin = 5;
    public FoodMarchInputManager inputManager;
    public TextMeshProUGUI scoreText;
    /// <summary>
    /// The round's foods, held inactive until main sets them marching.
    /// </summary>
    public GameObject foods;

    bool _isRunning;

    public override void main()
    {
        base.main();
        _isRunning = true;
        inputManager.enabled = true;
        foods.SetActive(true);
        game.timer.onTimeOut += TimeUp;
        updateUI();
    }

    public void checkForWin()
    {
        if (score >= foodsToWin)
        {
            endFoodMarch(true);
        }
    }

    public void updateUI()
    {
        scoreText.text = score + "/" + foodsToWin;
    }

    void TimeUp()
    {
        endFoodMarch(false);
    }

    /// <summary>
    /// Ends the round once; the Success or Fail clip's event then calls end().
    /// </summary>
    public void endFoodMarch(bool tIsWin)
    {
        if (_isRunning)
        {
            _isRunning = false;
            isWin = tIsWin;
            inputManager.enabled = false;
            endMinigame();
            if (tIsWin)
            {
                anim.Play("Success");
            }
            else
            {
                anim.Play("Fail");
                sendLossEvent();
            }
        }
    }
}
