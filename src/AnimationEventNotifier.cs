using System;
using UnityEngine;

/// <summary>
/// Sits on an animated object; its clips' animation events call IntroAnimationComplete and
/// OutroAnimationComplete, which tell the subscribers.
/// </summary>
public class AnimationEventNotifier : MonoBehaviour
{
    public event Action OnIntroAnimationComplete;
    public event Action OnOutroAnimationComplete;

    public void IntroAnimationComplete()
    {
        if (OnIntroAnimationComplete != null)
        {
            OnIntroAnimationComplete();
        }
    }

    public void OutroAnimationComplete()
    {
        if (OnOutroAnimationComplete != null)
        {
            OnOutroAnimationComplete();
        }
    }
}
