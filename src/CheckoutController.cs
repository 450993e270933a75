/*
 * Slides a food item along the conveyor it last touched. Progress grows by moveSpeed per second,
 * and the position is interpolated between that conveyor's end points. Near the end, the food
 * re-anchors onto whichever conveyor is now recorded on it.
 */
using UnityEngine;

public class CheckoutController : MonoBehaviour
{
    public float currentProgress = 0f;
    public Vector3 initPos;
    public CheckoutFood food;
    private Vector3 _endPos;
    public float moveSpeed;
    private Vector3 _startPos;

    // Update is called once per frame
    void Update()
    {
        MoveFood();
    }

    public void MoveFood()
    {
        currentProgress += Time.deltaTime*(moveSpeed);
        if(food!=null)
            this.transform.position = (Vector3.Lerp(_startPos, _endPos, currentProgress));
        if (currentProgress >= 0.99f)
        {
            // Measured from where the food is now, not from an earlier drop point.
            initPos = this.transform.position;
            SetMovePosition();
        }
    }



    public void SetMovePosition()
    {
        // Progress is one minus the remaining distance over the conveyor length, so a 10-unit
        // conveyor with initPos 4 units from its end gives 0.6. Beyond the start this drops to
        // zero or below, hence the 0.01 floor.
        float percentToFinish = 1 - Vector3.Distance(initPos, food.lastConveyorHit.endPos.position)/Vector3.Distance(food.lastConveyorHit.startPos.position, food.lastConveyorHit.endPos.position);
        if (percentToFinish <= 0){
            percentToFinish = 0.01f;
        }
        _startPos = (food.lastConveyorHit.startPos.position);
        _endPos = (food.lastConveyorHit.endPos.position);
        currentProgress = percentToFinish;
        Debug.Log("currentPrzgres = " + currentProgress);
    }
}
