/*
 * Destroys every GameObject that starts a 2D collision with this object.
 */
using UnityEngine;

public class RToppingKillZone : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D col)
    {
        Destroy(col.gameObject);
    }
}
