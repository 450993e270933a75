/*
 * Exposes a public OnVictoryEnd method next to a reference to the Treadmill manager.
 */
using UnityEngine;

public class TreadmillAnimationNotifier : MonoBehaviour
{
    public MITEVIK.Treadmill treadmillManager;

    public void OnVictoryEnd()
    {
    }
}
