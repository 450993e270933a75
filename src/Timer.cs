using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The older run's shared countdown. startTimer counts timeLeft down from timeLimit while draining
/// timerImage, and fires onTimeOut at zero unless forceStop was set first.
/// </summary>
public class Timer : MonoBehaviour {
    public delegate void TimerEvent();

    public Image timerImage;
    public float timeLimit;
    public float timeLeft;
    public bool forceStop;
    public TimerEvent onTimeOut;

    public IEnumerator startTimer()
    {
        // A new countdown clears a stop left over from the previous minigame.
        forceStop = false;
        timeLeft = timeLimit;
        while (timeLeft > 0 && !forceStop)
        {
            yield return null;
            timeLeft -= Time.deltaTime;
            timerImage.fillAmount = Mathf.Clamp01(timeLeft / timeLimit);
        }
        if (!forceStop)
        {
            timeLeft = 0;
            timerImage.fillAmount = 0f;
            if (onTimeOut != null)
            {
                onTimeOut();
            }
        }
    }
}
