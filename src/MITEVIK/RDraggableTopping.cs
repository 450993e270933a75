/*
 * Extends the draggable base with an isOnContainer flag, which stays true while this object
 * overlaps the 2D trigger of its container object, and an isDraggable switch that subclasses read.
 * The drag overrides only pass the call on to the base.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace MITEVIK
{
    public class RDraggableTopping : RDraggableItem
    {
        [Header("Topping")]
        public GameObject container; // empty holder that contains the objects
        public bool isOnContainer;
        public bool isDraggable = true;

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
        }

        public override void OnInitializePotentialDrag(PointerEventData eventData)
        {
            base.OnInitializePotentialDrag(eventData);
        }

        /// <summary>
        /// Both trigger handlers match the exact container GameObject, so overlaps with any other
        /// collider leave isOnContainer untouched.
        /// </summary>
        public virtual void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject == container)
            {
                isOnContainer = true;
            }
        }

        public virtual void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject == container)
            {
                isOnContainer = false;
            }
        }
    }
}
