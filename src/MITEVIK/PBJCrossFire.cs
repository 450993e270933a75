using UnityEngine;
using TMPro;
using RUtility;

namespace MITEVIK {
 public class PBJCrossFire : RMinigame{
  [Header("Game Variables")]
  public int itemsToSpawn;
  public int itemPointValue;
  public TextMeshProUGUI loseMessage;

  public PBJBread bread;
  public PBJBread currentBread;
  public PBJBread previousBread;

  bool _isRunning = false;
  int localScore;
  [Header("Squirtables")]
  public PBJSquirt pbSquirt; //initialize these variables in editor as well such that the game manager can refer to them when the squirt objs are created 
  public PBJSquirt jSquirt;

  PBJSquirt currentJelly;
  PBJSquirt currentPB;
  
  [Header("Position Variables")]
  public Transform spawnPosPB;
  public Transform spawnPosJ;

  [Header("Animation")]
  public Animator animator;
  public Animator cursorAnimator;
  public Animator grapeAnimator;

  Animator currentBreadAnimator;


  /// <summary>
  /// Only defers to the base Awake.
  /// </summary>
  protected override void Awake() {
   base.Awake();
  }

  public virtual void InitPBJCrossFire() {
  }

  public override void main() {
   base.main();
   isRunning = true;
   _isRunning = true;
   game.timer.onTimeOut += TimeUp;
   SetDifficulty();
   SpawnBread();
  }

  public override void disable() {
   base.disable();
  }

  public virtual void SetDifficulty() {
   //sets up the difficulty from the ppbj game
   switch (game.difficulty)
   {
    case Difficulty.EASY:
     break;
    case Difficulty.MEDIUM:
     itemsToSpawn++;
     // MEDIUM adds one slice and HARD adds two to the inspector count, and each also overrides
     // timeLimit.
     timeLimit = 10;
     break;
    case Difficulty.HARD:
     itemsToSpawn += 2;
     timeLimit = 11;
     break;
   }
  }

  public void PlayTapAnimation() {
   cursorAnimator.Play("Tap");
  }
   
  public void TimeUp() {
   // The timer runs on while the result clip plays; a round already ended keeps its result.
   if (_isRunning) {
    loseMessage.text = "Not Fast Enough!";
    EndPBJCrossFire(false);
   }
  }

  #region Initialization Items
  /// <summary>
  /// Each call uses up one slice; once none are left, the game ends as a win.
  /// </summary>
  public virtual void SpawnBread() {
   if (itemsToSpawn > 0) {
    Debug.Log("Spawned Bread");
    // The slice spawns at the world origin before it is parented under this object.
    currentBread = Instantiate(bread, Vector3.zero, Quaternion.identity) as PBJBread;
    currentBread.transform.SetParent(this.transform);


    currentBreadAnimator = currentBread.GetComponent<Animator>();
    itemsToSpawn--;
   } else {
    Debug.Log("you lost");
    EndPBJCrossFire(true); 
   }
  }
  #endregion

  #region Squirtables
  /// <summary>
  /// Squirts are ignored once the game has ended.
  /// </summary>
  public virtual void SquirtPeanutButter() {
   if (_isRunning) {
    currentPB = Instantiate(pbSquirt, spawnPosPB.position, Quaternion.identity) as PBJSquirt; 
    currentPB.gameManager = this;
   }
   else {
   }
  }

  public virtual void SquirtJelly() {
   if (_isRunning) {
    currentJelly = Instantiate(jSquirt, spawnPosJ.position, Quaternion.identity) as PBJSquirt;
    currentJelly.gameManager = this; //game manager here refers to the squirtable's reference to this initialization script   
   }
   else {
   }
  }   
  #endregion

  #region Win Condition
  /// <summary>
  /// A squirt only counts while the slice is in position; a second jelly layer ends the round as a
  /// loss.
  /// </summary>
  public virtual void CheckJelly () {
    if (currentBread.isInPosition) {//check for whether the current bread is in position and then check for the the current action of the game
     if (!currentBread.isJellied) {
      currentBread.isJellied = true;
      currentBread.jelly1.gameObject.SetActive(true);
     }
     else {
      currentBread.jelly2.gameObject.SetActive(true);
      EndPBJCrossFire(false);
      currentBreadAnimator.Play("FailureOverloadJ");
      loseMessage.text = "Too Much Jelly!";
     }
    }
  }
  
  /// <summary>
  /// Mirrors CheckJelly: the first layer is accepted and a second one loses.
  /// </summary>
  public virtual void CheckPB () {
    if (currentBread.isInPosition) {
     if (!currentBread.isPeanutButtered) {
      currentBread.isPeanutButtered = true;
      currentBread.peanutButter1.gameObject.SetActive(true);
     }
     else {
      currentBread.peanutButter2.gameObject.SetActive(true);
      EndPBJCrossFire(false);
      currentBreadAnimator.Play("FailureOverloadPB");
      loseMessage.text = "Too Much Peanut Butter!";
     }
    }
  }

  /// <summary>
  /// The slice is only scored if both spreads are on; otherwise the round ends as a loss.
  /// </summary>
  public virtual void NextBread() {
    if ((_isRunning) && (currentBread.isInPosition))
    {
      if ((currentBread.isJellied) && (currentBread.isPeanutButtered) && (currentBread.isInPosition))
      {
        Debug.Log("Next Bread Function Call");
        currentBread.isInPosition = false;
        currentBreadAnimator.Play("ExitSuccess");
        // previousBread keeps the finished slice before SpawnBread replaces currentBread with a new
        // one; after the last slice currentBread stays on it.
        previousBread = currentBread;
        localScore++;
        SpawnBread();
      }
      else
      {
        EndPBJCrossFire(false);
        currentBreadAnimator.Play("ExitFailure");
      }
    }
  }
  #endregion

  /// <summary>
  /// The score is recomputed from completed slices on every ending, so a loss still pays for the
  /// slices already finished.
  /// </summary>
  public virtual void EndPBJCrossFire(bool m_isSuccessful) {
   _isRunning = false;
   if (m_isSuccessful) {
    animator.Play("Win");
    grapeAnimator.SetInteger("isWin", 1);
    isWin = true;
   } else {
    // Clearing isInPosition makes later squirts and NextBread calls do nothing on this slice.
    currentBread.isInPosition = false;
    animator.Play("Lose");
    grapeAnimator.SetInteger("isWin", 2);
    isWin = false;
    sendLossEvent();
   }
   score = localScore * itemPointValue;
  }
 }
}
