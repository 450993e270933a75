using UnityEngine;

/// <summary>
/// A Food March food: it marches along x at marchSpeed until a catcher takes it.
/// </summary>
public class FoodMarchPawn : RFood
{
    public float marchSpeed = 1f;

    void Update()
    {
        transform.position += new Vector3(marchSpeed * Time.deltaTime, 0, 0);
    }
}
