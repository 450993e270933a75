/*
 * Lets the player drag one of two platforms vertically. Click handlers pick the left or right
 * platform and set a selected flag, and release handlers clear it. While the flag is set, each
 * physics step moves the platform to the mouse's world y, clamped to the height limits, and keeps
 * its x.
 */
using UnityEngine;

public class FoodMarchInputManager : MonoBehaviour
{
    public GameObject leftPlatform;
    public GameObject rightPlatform;
    protected GameObject selectedPlatform;
    protected Vector2 mouseStartPos;
    protected Vector2 newPlatformPos;
    protected float newYPos;
    private bool platformIsSelected;
    public float platformMaxHeight = 1.5f;
    public float platformMinHeight = -3.5f;


    private Vector3 mousePosition
    {
        get
        {
            // With no main camera the position falls back to the world origin, so a dragged
            // platform settles at y 0.
            if (Camera.main != null)
            {
                return Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            else
            {
                Debug.LogWarning("No main camera!");
                return Vector3.zero;
            }
        }
    }

    void FixedUpdate()
    {
        if(platformIsSelected)
        {
            MovePlatform(selectedPlatform);
        }
    }

    private void MovePlatform(GameObject tPlatform)
    {
        // For example, a mouse at world y 4 gives 1.5, and one at -5 gives -3.5.
        newYPos = Mathf.Clamp(mousePosition.y, platformMinHeight, platformMaxHeight);
        newPlatformPos = new Vector2(selectedPlatform.transform.position.x, newYPos);

        tPlatform.transform.position = newPlatformPos;
    }



    public void OnClickLeftMovable()
    {
        mouseStartPos = Input.mousePosition;
        selectedPlatform = leftPlatform;
        platformIsSelected = true;
    }

    public void OnReleaseLeftMoveable()
    {
        platformIsSelected = false;
    }

    public void OnClickRightMovable()
    {
        mouseStartPos = Input.mousePosition;
        selectedPlatform = rightPlatform;
        platformIsSelected = true;
    }

    public void OnReleaseRightMoveable()
    {
        platformIsSelected = false;
    }
}
