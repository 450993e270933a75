/*
 * A swipeable profile card. While dragged, it tilts with the horizontal pointer movement and is
 * held near plus or minus rotationLimit degrees. On release, a horizontal move of at least
 * swipeThreshold pixels sorts the card right, as yum, or left, as yuck, and reports to the Slendr
 * manager. A sorted card keeps its tilt and ignores later swipes; an unsorted one is reset
 * upright.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SlendrProfile : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public MITEVIK.Slendr slendrManager;
    public Animator anim;

    public bool isHealthy;

    [Header("Objects")]
    public GameObject profile;
    public GameObject yumStamp;
    public GameObject yuckStamp;
    public float rotationLimit;

    [Header("Draggable Properties")]
    public int swipeThreshold = 100;

    protected float dragStartPos;
    protected float dragCurrentPos;
    protected float dragDifference;

    /// <summary>
    /// Hashed once, so OnFail plays the state without converting the name on each call.
    /// </summary>
    protected int _failHash = Animator.StringToHash("Fail");
    protected bool isSorted;
    protected float rotationalLimitOffset = 20f;

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragStartPos = eventData.position.x;
    }

    public void OnDrag(PointerEventData eventData)
    {
        dragCurrentPos = eventData.position.x;
        dragDifference = dragStartPos - dragCurrentPos;

        Debug.Log("difference is " + dragDifference);
        // Applied on each drag event and capped at 1 degree per event. Example: a pointer 40
        // pixels right of the start gives -40, times -0.05 is 2, which is clamped to 1.
        profile.transform.Rotate(0, 0, Mathf.Clamp(dragDifference * -0.05f, -1, 1));

        // eulerAngles.z is read in the range 0 to 360, so the offset band decides which side a
        // tilt past the limit belongs to. Example: with rotationLimit 15, a z of 40 snaps to 15
        // and a z of 330 snaps to -15.
        if (profile.transform.eulerAngles.z > rotationLimit && profile.transform.eulerAngles.z < 360 - rotationLimit - rotationalLimitOffset)
        {
            profile.transform.eulerAngles = new Vector3(0, 0, rotationLimit);
            Debug.Log("rotational stuff");
        }
        else if (profile.transform.eulerAngles.z < 360 - rotationLimit && profile.transform.eulerAngles.z > rotationLimit + rotationalLimitOffset)
        {
            profile.transform.eulerAngles = new Vector3(0, 0, -rotationLimit);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Measured from the drag start to the release point, not from the last drag event.
        float dragDelta = eventData.position.x - dragStartPos;

        if (!isSorted && Mathf.Abs(dragDelta) >= swipeThreshold)
        {
            if (dragDelta > 0)
            {
                onSwipeRight();
            }
            else
            {
                onSwipeLeft();
            }
        }

        if (!isSorted)
        {
            Debug.Log("Reset");
            profile.transform.rotation = new Quaternion();
        }
    }

    protected void onSwipeRight()
    {
        isSorted = true;
        yumStamp.SetActive(true);
        slendrManager.swipedRight();
    }

    protected void onSwipeLeft()
    {
        isSorted = true;
        yuckStamp.SetActive(true);
        slendrManager.swipedLeft();
    }

    public void OnFail()
    {
        anim.Play(_failHash);
    }
}
