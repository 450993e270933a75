/*
 * A coroutine that jitters the transform randomly around its starting position for shakeDuration
 * seconds, then puts it back.
 */
using UnityEngine;
using System.Collections;

public class RCameraShake : MonoBehaviour
{
  public float shakeMagnitude;
  public float shakeDuration;
  public float shakeTimer;

  public IEnumerator Shakey() {
    float elapsed = 0.0f;

    Vector3 originalPos = transform.position;

    while (elapsed < shakeDuration) {
      elapsed += Time.deltaTime;

      float percentComplete = elapsed / shakeDuration;
      // The shake runs at full strength for the first 75% of the time, then fades linearly to
      // zero. At 87.5%, 4 × 0.875 - 3 = 0.5, which gives half strength.
      float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

      float x = Random.value * 2.0f - 1.0f;
      float y = Random.value * 2.0f - 1.0f;
      x *= shakeMagnitude * damper;
      y *= shakeMagnitude * damper;

      transform.position = new Vector3(originalPos.x + x, originalPos.y + y, originalPos.z);

      yield return null;
    }
    transform.position = originalPos;
  }
}
