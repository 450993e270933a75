// Stand-in for UnityEngine.UI.Button (Unity UI): fires onClick when clicked while active, enabled and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Button : Selectable, IPointerClickHandler {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // Called by the host's Pointer.Click; as Unity's Press(), ignored unless active, enabled and interactable.
        public virtual void OnPointerClick(PointerEventData eventData) {
            if (!isActiveAndEnabled || !interactable) {
                return;
            }
            m_OnClick.Invoke();
        }
    }
}
