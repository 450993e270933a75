/*
 * While active, sets the barrel's z rotation between two angles and/or its position between two
 * path transforms from the shared lerpPosition of the assigned FoodFactoryManager, so every barrel
 * keeps in step; any 2D collider entering its trigger turns it on and leaving turns it off.
 */
using UnityEngine;

public class FoodFactoryBarrel : MonoBehaviour
{
    public FoodFactoryManager gameManager;

    [Header("Rotational Behaviours")]
    public float minAngle;
    public float maxAngle;
    public float rotationSpeed;

    [Header("Translation Behaviours")]
    public Transform pathStart;
    public Transform pathEnd;
    public float moveSpeed;

    [Header("Barrel Behaviours")]
    public bool isActive;
    public bool isRotator;
    public bool isMover;


    private void Update()
    {
        if(isActive && isRotator)
        {
            rotateBarrel(minAngle, maxAngle);
        }

        if(isActive && isMover)
        {
            moveBarrel(pathStart, pathEnd);
        }
    }

    private void rotateBarrel(float _minAngle, float _maxAngle)
    {
        // With angles -30 and 30 and lerpPosition 0.25 this gives -15; the x and y rotation are
        // set to zero every frame.
        float angle = Mathf.Lerp(_minAngle, _maxAngle, gameManager.lerpPosition);
        transform.eulerAngles = new Vector3(0f, 0f, angle);
    } 

    private void moveBarrel(Transform pos1, Transform pos2)
    {
        transform.position = Vector3.Lerp(pos1.position, pos2.position, gameManager.lerpPosition);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        isActive = true;
    }
    
    public void OnTriggerExit2D(Collider2D collision)
    {
        Debug.Log("snoot");
        isActive = false;
    }



}
