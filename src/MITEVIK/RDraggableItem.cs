using UnityEngine;
using UnityEngine.EventSystems;

namespace MITEVIK
{
    /// <summary>
    /// Base for draggable objects: handles every drag event with empty virtual methods for
    /// subclasses to override.
    /// </summary>
    public class RDraggableItem : MonoBehaviour, IBeginDragHandler, IInitializePotentialDragHandler, IDragHandler, IEndDragHandler
    {
        public virtual void OnDrag(PointerEventData eventData)
        {
            // gets called during drag proceedings
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // gets called at start of drag, before OnDrag()
            // used if you want to draw a line or something
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            // called on player releases mouse button
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            // called as soon as we detect a touch
        }
    }
}
