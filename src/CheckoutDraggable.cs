using UnityEngine;
using UnityEngine.EventSystems;

public class CheckoutDraggable : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IInitializePotentialDragHandler
{
    
    public CheckoutController controller;

    /// <summary>
    /// Stops the controller once the press becomes a drag, so conveyor motion does not fight the
    /// pointer; OnEndDrag starts it again. A press released without a drag leaves it running.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        controller.enabled = false;
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y));
        // Fixes z at -1 regardless of camera depth.
        screenPos = new Vector3(screenPos.x, screenPos.y, -1);	// make z axis constant because i'm lazy
        transform.position = screenPos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // initPos must be set before SetMovePosition, which measures progress from it.
        controller.initPos = this.transform.position;
        controller.currentProgress = 0;
        controller.SetMovePosition();
        controller.enabled = true;
    }
}
