using UnityEngine;

namespace MITEVIK {
  /// <summary>
  /// A bar scaled to a starting total: the marker stands at target/total, and the fill shrinks by
  /// each removed share of the total. With a total of 500 and a target of 200 the marker sits at 0.4.
  /// </summary>
  public class TargetValueGauge : MonoBehaviour {
    public Transform fill;
    public Transform targetMarker;
    public float gaugeWidth = 1f;
    public float normalizedValue = 1f;
    public float normalizedTarget;

    public void SetTarget(int tTarget, float tTotal) {
      normalizedValue = 1f;
      normalizedTarget = tTarget / tTotal;
      targetMarker.localPosition = new Vector3(normalizedTarget * gaugeWidth, targetMarker.localPosition.y, 0);
      showFill();
    }

    public void ChangeGaugeNormalization(float tRemoved, float tTotal) {
      normalizedValue = Mathf.Clamp01(normalizedValue - tRemoved / tTotal);
      showFill();
    }

    void showFill() {
      fill.localScale = new Vector3(normalizedValue, fill.localScale.y, fill.localScale.z);
    }
  }
}
