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

    void OnTriggerEnter2D(Collider2D tCollider)
    {
        // A catcher takes the food away (its teleport effect plays there), whether it matched or not.
        if (tCollider.GetComponent<FoodMarchFoodCatcher>() != null)
        {
            Destroy(gameObject);
        }
    }
}
