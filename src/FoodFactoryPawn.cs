/*
 * Food that snaps onto any 2D trigger it enters by parenting to it and copying its pose with
 * physics made kinematic; on Fire1 it detaches to its parent's parent and gets an impulse along
 * its local up axis.
 */
using UnityEngine;

public class FoodFactoryPawn : RFood
{
    private bool isLaunchable;
    private Rigidbody2D tRigidbody;
    private Vector2 forwardDir;
    public float launchForce = 100f;

    private void Start()
    {
        tRigidbody = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown("Fire1") && isLaunchable)
        {
            launchFood();
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Transform other = collision.transform;
        
        transform.SetParent(other, false);
        transform.position = other.position;
        transform.rotation = other.rotation;

        // Kinematic keeps gravity from pulling the food off its mount until launch.
        tRigidbody.isKinematic = true;
        isLaunchable = true;
    }

    private void launchFood()
    {
        forwardDir = transform.up;
        isLaunchable = false;

        transform.SetParent(transform.parent.parent);
        tRigidbody.isKinematic = false;
        tRigidbody.AddForce(forwardDir * launchForce, ForceMode2D.Impulse);
    }

}
