/*
 * Goal zone that hides itself at start, appears when the intro animation finishes and hides when
 * the outro finishes. When a FoodMarchPawn enters, it scores if any of the pawn's effects equals
 * targetEffect. Otherwise it turns its particle colour red and ends the game as a loss.
 */
using UnityEngine;

public class FoodMarchFoodCatcher : MonoBehaviour
{
    public FoodEffect targetEffect;
    public FoodMarchManager gameManager;
    public ParticleSystem teleportFx;

    [Header("Events")]
    public AnimationEventNotifier introAnimNotifier;
    public AnimationEventNotifier outroAnimNotifier;

    void Start()
    {
        introAnimNotifier.OnIntroAnimationComplete += enableFoodCatcher;
        outroAnimNotifier.OnOutroAnimationComplete += disableFoodCatcher;
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the notifiers from calling back into a destroyed object.
        introAnimNotifier.OnIntroAnimationComplete -= enableFoodCatcher;
        outroAnimNotifier.OnOutroAnimationComplete -= disableFoodCatcher;
    }

    private void enableFoodCatcher()
    {
        gameObject.SetActive(true);
    }

    private void disableFoodCatcher()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D tCollider)
    {
        bool foodFound = false;
        FoodMarchPawn foodPawn = tCollider.GetComponent<FoodMarchPawn>();

        if (foodPawn != null)
        {
            // Each matching entry scores on its own, so a pawn listing targetEffect twice adds two
            // points and runs the win check twice.
            foreach (FoodEffect effect in foodPawn.foodEffect)
            {
                if (effect == targetEffect)
                {
                    foodFound = true;
                    teleportFx.Play();
                    gameManager.score++;
                    gameManager.checkForWin();
                    gameManager.updateUI();
                }
            }
            
            if (!foodFound)
            {
                teleportFx.startColor = Color.red;
                teleportFx.Play();
                gameManager.endFoodMarch(false);
            }
        }
    }
}
