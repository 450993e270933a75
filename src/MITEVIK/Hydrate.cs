/*
 * A tilt-to-pour minigame. After main turns on the gyroscope and sets the starting angle, each
 * Update rotates the water by the device's z rotation rate and holds that angle in a band. It
 * passes the angle to the animator and lets two fillables grow while the angle is inside their own
 * min–max window. The first fillable to reach full ends the round as a win or a loss, depending on
 * its winCondition, and a timer timeout ends it as a loss.
 */
using UnityEngine;
using RUtility;

namespace MITEVIK {
 public class Hydrate : RMinigame {
  [Header("Game Variables")]
  public int pointsForFinishing;
  public float rotateSpeed;
  public Transform waterMovable;
  public HydrateWaterFillable waterFillable;
  public HydrateWaterFillable waterDrainable;

  bool _isRunning;

  [Header("GameObjects")]
  public GameObject waterSprite;

  [Header("Animation")]
  public Animator waterAnimator;
  public Animator hydrateAnimator;

  float rotateAmt;
  float currentRotation;
  /// <summary>
  /// Hashed once so that each frame's SetFloat call skips the string lookup.
  /// </summary>
  int rotationHash = Animator.StringToHash("rotation");

  protected override void Awake() {
   base.Awake();
   isRunning = true;
  }

  public override void main() {
   base.main();
   Input.gyro.enabled = true;
   _isRunning = true;
   SetDifficulty();
   SetRotation();
   // TimeUp is hooked to the shared timer here, so it can fire after the round has already ended
   // through EndHydrate.
   game.timer.onTimeOut += TimeUp;
  }

  void SetDifficulty() {
   switch (game.difficulty)
   {
    case Difficulty.EASY:
     break;
    case Difficulty.MEDIUM:
     break;
    case Difficulty.HARD:
     break;
   }
  }

  void SetRotation() {
   //start the water at the angle the device is currently held at
   float startAngle = Input.gyro.attitude.eulerAngles.z - 90f;
   if (startAngle < 0f || startAngle > 180f) {
    waterMovable.eulerAngles = Vector3.zero;
   } else {
    waterMovable.eulerAngles = new Vector3(0f, 0f, Mathf.Clamp(startAngle, 0f, 90f));
   }
  }

  void Update() {
   if (_isRunning) {
    // The raw rotation rate is scaled by rotateSpeed and then by deltaTime, so the tilt speed does
    // not depend on the frame rate.
    rotateAmt = Input.gyro.rotationRateUnbiased.z * rotateSpeed;
    waterMovable.transform.Rotate(0f, 0f, rotateAmt * Time.deltaTime);

    // This compares the quaternion's z component, not an angle in degrees. Crossing the upper
    // bound snaps the water to 120 degrees, and going below zero resets it to 0.
    if (waterMovable.rotation.z > 0.85f) {
     waterMovable.eulerAngles = new Vector3(waterMovable.eulerAngles.x, waterMovable.eulerAngles.y, 120f);
    } else if (waterMovable.rotation.z < 0f) {
     waterMovable.eulerAngles = new Vector3(waterMovable.eulerAngles.x, waterMovable.eulerAngles.y, 0f);
    }

    currentRotation = waterMovable.eulerAngles.z;
    waterAnimator.SetFloat(rotationHash, currentRotation);

    // Both fillables are checked in the same frame, so each one follows the angle on its own.
    HandleFillable(waterFillable);
    HandleFillable(waterDrainable);
   }
  }

  public void HandleFillable(HydrateWaterFillable tFillable) {
   // The window is exclusive at both ends. Leaving it turns the fillable off, which freezes its
   // progress but does not reset it.
   if (currentRotation > tFillable.changeMinAngle && currentRotation < tFillable.changeMaxAngle) {
    tFillable.enabled = true;
    tFillable.FillWater();
    // Reaching 1 means the fill has hit its full scale.
    if (tFillable.currentFillAmt >= 1f) {
     EndHydrate(tFillable.winCondition);
    }
   } else if (tFillable.enabled) {
    tFillable.enabled = false;
   }
  }

  public void TimeUp() {
   hydrateAnimator.Play("TimeOut");
   isWin = false;
   _isRunning = false;
   this.enabled = false;
   sendLossEvent();
  }

  public void EndHydrate(bool _isSuccessful) {
   if (_isSuccessful) {
    hydrateAnimator.Play("Win");
    isWin = true;
   } else {
    hydrateAnimator.Play("Lose");
    waterSprite.SetActive(false);
    isWin = false;
    // On a loss the reward is scaled by how full waterFillable got. Example: 100 points at a fill
    // of 0.4 gives 40.
    pointsForFinishing = (int)(pointsForFinishing * waterFillable.currentFillAmt);
    sendLossEvent();
   }
   _isRunning = false;
   score += pointsForFinishing;
   // Turning off this component and the gyroscope stops Update from running any more tilt or fill
   // steps.
   this.enabled = false;
   Input.gyro.enabled = false;
  }
 }
}
