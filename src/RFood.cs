/*
 * Plain data for a food item: its name, effects, types and whether it is healthy.
 */
using UnityEngine;
using MITEVIK;

public class RFood : MonoBehaviour
{
    [Header("Food Properties")]
    public FoodName FoodName;
    public FoodEffect[] foodEffect;
    public FoodType[] foodType;
    public bool isHealthy;
}
