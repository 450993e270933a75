/*
 * Relays animation-event calls to UnityEvents wired in the inspector, so an animation can trigger
 * begin and complete handlers; a third path fires its handler timeOut seconds later.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MITEVIK
{
    public class RAnimationEvent : MonoBehaviour
    {
        public UnityEvent onAnimationBegin;
        public UnityEvent onAnimationComplete;
        public UnityEvent onAnimationTimeOutComplete;
        public float timeOut = 0.5f;

        public void animationBegin()
        {
            onAnimationBegin?.Invoke();
        }

        public void animationComplete()
        {
            onAnimationComplete?.Invoke();
        }
        public void animationCompleteTimeout()
        {
            // Invoke schedules by method name, so renaming timeOutComplete would silently stop the
            // delayed event.
            Invoke("timeOutComplete", timeOut);
        }

        protected void timeOutComplete()
        {
            onAnimationTimeOutComplete?.Invoke();
        }
    }
}
