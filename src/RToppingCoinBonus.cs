/*
 * Calls Destroy on its own GameObject from a public OnDestroy method.
 */
using UnityEngine;

public class RToppingCoinBonus : MonoBehaviour
{
    public void OnDestroy()
    {
        Destroy(gameObject);
    }
}
