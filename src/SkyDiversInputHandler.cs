using UnityEngine;

/// <summary>
/// Turns drag input into rotation of the plate. Rotation speed grows with how far the pointer moved
/// this frame.
/// </summary>
public class SkyDiversInputHandler : MonoBehaviour
{
    #region VARIABLES
    public GameObject plate;
    public float rotateSpeed = 5f;
    Vector2 startPos;
    Vector2 currentPos;
    float momentum;

    //applies to rotation on the Z axis 

    float currentX; //mousePos on X axis
    float lastX;//lastPos on X axis 

    float changeInPos;//change in position on the X axis 
    float moveSpeed;
    #endregion
    #region METHODS
    void Start()
    {

        if (plate == null)
        {
            Debug.LogWarning("NO PLATE HAS BEEN ASSINGED! ");
        }
    }

    // Update is called once per frame
    void Update()
    {

        //inputs
        if (Input.GetButtonDown("Fire1"))
        {
            startPos = Input.mousePosition;
        }
        if (Input.GetButton("Fire1"))
        {

            currentPos = Input.mousePosition;
            currentX = currentPos.x;
            // Pointer movement this frame: positive means a drag to the left. On the first held
            // frame lastX is still the old value, so the first step can jump.
            momentum = lastX - currentX;
            // Total drag from the press point. Beyond ±10 pixels it sets which branch runs below.
            changeInPos = startPos.x - currentPos.x;
            lastX = currentX;
        }

        if (Input.GetButtonUp("Fire1"))
        {
            // Resetting stops the plate from turning after release. Without it, changeInPos would
            // keep its last value.
            changeInPos = 0f;
        }

        if (changeInPos > 10)
        {
            //touching right portion
            if (momentum > 0)
            {
                movePlate(Vector3.up);
            }
            else
            {
                movePlate(Vector3.down);
            }

        }
        else if (changeInPos < -10)
        {

            //touching left portion
            if (momentum < 0)
            {
                movePlate(Vector3.down);
            }
            else
            {
                movePlate(Vector3.up);
            }

        }


    }

    void movePlate(Vector3 tDirection)
    {
        // No Time.deltaTime here, so the rotation per frame depends on the frame rate.
        moveSpeed = rotateSpeed * Mathf.Abs(momentum);
        plate.transform.Rotate(tDirection * moveSpeed);
    }
    #endregion
}
