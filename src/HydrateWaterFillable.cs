/*
 * A water sprite that stretches vertically toward endWaterSize. It switches itself off at Start,
 * and fill progress only builds up in Update while Hydrate keeps it enabled.
 */
using UnityEngine;

public class HydrateWaterFillable : MonoBehaviour {

    public float endWaterSize;
    public float fillSpeed;
    public float currentFillAmt;
    public float changeMinAngle;
    public float changeMaxAngle;
    public bool winCondition;
    Vector3 startScale;
    Vector3 endScale;

    void Start () {
        currentFillAmt = 0;
        startScale = this.transform.localScale;
        endScale = new Vector3(startScale.x, endWaterSize, startScale.z);
        this.enabled = false;
    }

    void Update () {
        currentFillAmt += Time.deltaTime * fillSpeed;
    }

    /// <summary>
    /// currentFillAmt is the lerp factor, and Vector3.Lerp clamps it, so at 1 or more the scale
    /// stays at endScale.
    /// </summary>
    public void FillWater() {
        this.transform.localScale = Vector3.Lerp(startScale, endScale, currentFillAmt);
    }
}
