/*
 * A food item that remembers the last conveyor it entered, which CheckoutController reads.
 */
using UnityEngine;

public class CheckoutFood : RFood {
    public CheckoutConveyor lastConveyorHit;
    public CheckoutController controller;
}
