using UnityEngine.UI;
using UnityEngine;

namespace MITEVIK {
  public class TemplateMinigame : RMinigame {

    [Header("Template Minigame Variables")]
    public GameObject gameObject1;
    public GameObject gameObject2;
    public GameObject gameObject3;
    public GameObject loseButton;

    public int misses = 0;

    /// <summary>
    /// This is the first thing that should happen in the game.
    /// The init part here is just used in the Template.
    /// </summary>
    public override void main() {
      // Required call
      base.main();
      // Runs after base.main() so that game, timer and the endMinigame delegate are ready before
      // handlers are attached.
      init();
    }

    /// <summary>
    /// Any stuff that shouldn't happen at runtime can be put here.
    /// Especially things like event assignments can happen here.
    /// </summary>
    public void init() {
      // Added first, so disable runs before any win or lose handler appended later.
      endMinigame += disable;
      // Running out of time ends the game as the second kind of loss. RTimer clears this
      // subscription when it is disabled.
      game.timer.onTimeOut += theButton;
      gameObject2.SetActive(true);
      gameObject3.SetActive(true);
      loseButton.SetActive(true);
    }

    /// <summary>
    /// If you need to disable something here, you can put anything here!
    /// It doesn't have to exactly disable the components of the minigame,
    /// but it is probably good to.
    /// </summary>
    public override void disable() {
      base.disable();
      gameObject1.GetComponent<RMonoButton>().enabled = false;
      gameObject2.GetComponent<RMonoButton>().enabled = false;
      gameObject3.GetComponent<RMonoButton>().enabled = false;
      loseButton.GetComponent<Button>().enabled = false;
    }

    public void win() {
      score = 500;
      // Each call appends another handler, so calling win twice would play Victory twice.
      endMinigame += winGame;
      endMinigame();
    }

    public void miss() {
      // The second miss ends the game. Further misses keep adding loseGameButton1.
      if (++misses >= 2) {
        endMinigame += loseGameButton1;
        endMinigame();
      }
    }

    public void theButton() {
      endMinigame += loseGameButton2;
      endMinigame();
    }

    public void winGame() {
      isWin = true;
      anim.Play("Victory");
    }

    public void loseGameButton1() {
      anim.Play("Lose 1");
    }

    public void loseGameButton2() {
      anim.Play("Lose 2");
    }
  }
}
