using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace MITEVIK {
  public class RTimer : MonoBehaviour {
    public delegate void TimerEvent();

    /// <summary>
    /// The image is simply an image on the screen that
    /// will count down based on fillAmount. The image typically will be a circle.
    /// </summary>
    public Image timerImage;
    /// <summary>
    ///  The time limit will consider whatever float you type in seconds.
    /// </summary>
    public float timeLimit;
    
    /// <summary>
    /// OnTimeOut only fires when the timeLimit runs out, thus the term
    /// time'OUT'. When TimeOut can't run until the end, you can forceStop to end
    /// it early.
    /// </summary>
    public TimerEvent onTimeOut = null;
    /// <summary>
    /// Run stopTimer() to stop the timer before it's ended.
    /// </summary>
    private bool forceStop;
    
    void Awake() {
    }

    public IEnumerator countDown() {
      Debug.Log(timeLimit);
      // A new countdown clears forceStop; stopTimer has already ended any countdown before it.
      forceStop = false;
      float tempTimeElapsed = 0.0f;

      // Running the loop continues for the timeLimit seconds or until forceStop is called, whichever comes first
      while (tempTimeElapsed <= timeLimit && !forceStop) {
        tempTimeElapsed += Time.deltaTime;
        // The fill goes from 1 down to 0. With a 10 s limit and 2.5 s elapsed it is 0.75.
        timerImage.fillAmount = (timeLimit - tempTimeElapsed) / timeLimit;
        yield return null;
      }
      if(!forceStop) {
        timerImage.fillAmount = 0.0f;
        if (onTimeOut != null) {
          onTimeOut();
        }
        // When forceStop is false but tempTimeElapsed hit the end, the onTimeOut is fired.
      }
      // If forceStop was called onTimeOut does not get fired, the win or lose code will ideally do that.
    }

    /// <summary>
    /// Enables the timer image if was disabled, and begins running the countDown.
    /// </summary>
    public void start() {
      // Coroutines cannot start on an inactive GameObject, so it is activated first.
      if (!gameObject.activeSelf) {
        gameObject.SetActive(true);
      }
      StartCoroutine(countDown());
    }
    /// <summary>
    /// Cancels the countdown and does not fire onTimeOut.
    /// </summary>
    public void stopTimer() {
      forceStop = true;
      StopAllCoroutines();
    }

    private void reset() {
      forceStop = false;
      // All onTimeOut subscribers are dropped, so listeners must subscribe again after the timer
      // has been disabled.
      onTimeOut = null;
    }
    
    void OnDisable() {
      reset();
      timerImage.fillAmount = 1.0f;
    }
  }
}
