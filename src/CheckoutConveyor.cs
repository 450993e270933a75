/*
 * Tells any food entering this trigger that this conveyor's end points are the ones it should
 * follow.
 */
using UnityEngine;

public class CheckoutConveyor : MonoBehaviour {
    public Transform startPos;
    public Transform endPos;
    CheckoutFood _tFood;

    void OnTriggerEnter2D(Collider2D other)
    {
        _tFood = other.GetComponent<CheckoutFood>();
        if (_tFood != null)
            _tFood.lastConveyorHit = this;
    }
}
