/*
 * Forwards pointer down, up, enter and exit events from the event system to four UnityEvents. It
 * also swaps the SpriteRenderer between the up and down sprites on press and release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace MITEVIK {
  public class RMonoButton : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {
    public UnityEvent pressedEvent;
    public UnityEvent releasedEvent;
    public UnityEvent hoverOverEvent;
    public UnityEvent hoverOutEvent;

    public SpriteRenderer sr;
    public Sprite upSprite;
    public Sprite downSprite;

    private bool cancelAction;

    /// <summary>
    /// The swap is skipped when downSprite is unset, but sr must be assigned whenever it is set.
    /// </summary>
    public virtual void OnPointerDown(PointerEventData tEvent) {
      if(downSprite != null) {
        sr.sprite = downSprite;
      }
      
      if(pressedEvent != null) {
        pressedEvent.Invoke();
      }
    }

    /// <summary>
    /// Restoring upSprite undoes the press swap before the release handlers run.
    /// </summary>
    public virtual void OnPointerUp(PointerEventData tEvent) {
      if(upSprite != null) {
	      sr.sprite = upSprite;
      }

	    if(releasedEvent != null) {
		    releasedEvent.Invoke();
      }

      cancelAction = false;
    }

    void Update() {
    }

    public virtual void OnPointerEnter(PointerEventData tEvent) {
      if(hoverOverEvent != null) {
        hoverOverEvent.Invoke();
      }
    }

    public virtual void OnPointerExit(PointerEventData tEvent) {
      if(hoverOutEvent != null) {
        hoverOutEvent.Invoke();
      }
    }
  }
}
