// Host helper (no Unity counterpart) standing in for the EventSystem + input module: sends pointer events to a chosen object.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
    public static class Pointer {
        // EventSystem.pixelDragThreshold's default: a drag begins once the pointer is this far from the press.
        public const float dragThreshold = 10f;

        // A tap at position: press (OnPointerDown, OnInitializePotentialDrag), release (OnPointerUp), then
        // OnPointerClick (a Button's onClick). True when a click handler got the click.
        public static bool Click(GameObject go, Vector2 position = default(Vector2)) {
            if (!CanBeHit(go)) {
                return false;
            }
            PointerEventData data = NewData(position);
            GameObject press = Press(go, data);
            ExecuteOn<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            if (press != null && press == HandlerObject<IPointerClickHandler>(go)) {
                ExecuteOn<IPointerClickHandler>(press, h => h.OnPointerClick(data));
                return true;
            }
            return false;
        }

        // A press on go: OnPointerDown (on go or its nearest ancestor handling it) and OnInitializePotentialDrag.
        public static bool Down(GameObject go, Vector2 position) {
            if (!CanBeHit(go)) {
                return false;
            }
            return Press(go, NewData(position)) != null;
        }

        // A release: OnPointerUp on go or its nearest ancestor handling it (the release goes to the pressed
        // object, so no raycast check).
        public static bool Up(GameObject go, Vector2 position) {
            PointerEventData data = NewData(position);
            return ExecuteOn<IPointerUpHandler>(HandlerObject<IPointerUpHandler>(go), h => h.OnPointerUp(data));
        }

        // A drag gesture over steps frames: press at from (OnPointerDown, OnInitializePotentialDrag), one
        // Host.Frame(); then per step the position moves toward to: OnBeginDrag once past the drag threshold,
        // OnDrag, one Host.Frame(); then release at to: OnPointerUp, OnEndDrag. No click follows a drag.
        // True when the drag began.
        public static bool Drag(GameObject go, Vector2 from, Vector2 to, int steps = 5) {
            if (!CanBeHit(go)) {
                return false;
            }
            if (steps < 1) {
                steps = 1;
            }
            PointerEventData data = NewData(from);
            GameObject press = Press(go, data);
            GameObject dragged = HandlerObject<IDragHandler>(go);
            Host.Frame();
            bool dragging = false;
            for (int i = 1; i <= steps; i++) {
                float k = (float)i / steps;
                Vector2 next = new Vector2(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k);
                data.position = next;
                if (dragged != null) {
                    if (!dragging) {
                        float dx = next.x - from.x;
                        float dy = next.y - from.y;
                        if (dx * dx + dy * dy >= dragThreshold * dragThreshold) {
                            ExecuteOn<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
                            dragging = true;
                        }
                    }
                    if (dragging) {
                        ExecuteOn<IDragHandler>(dragged, h => h.OnDrag(data));
                    }
                }
                Host.Frame();
            }
            ExecuteOn<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            if (dragging) {
                ExecuteOn<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
            }
            return dragging;
        }

        // Whether a raycast could hit go: it must be active; a Collider2D must be enabled and some
        // Physics2DRaycaster enabled on an active object; a Collider must be enabled; a Graphic must be
        // enabled with raycastTarget. Any one of these suffices; an object with none of them is taken as hit.
        public static bool CanBeHit(GameObject go) {
            if (go == null || !go.activeInHierarchy) {
                return false;
            }
            bool hasTarget = false;
            foreach (Component c in Components(go)) {
                if (c is Collider2D c2) {
                    hasTarget = true;
                    if (c2.enabled && Physics2DRaycaster.AnyActive()) {
                        return true;
                    }
                } else if (c is Collider c3) {
                    hasTarget = true;
                    if (c3.enabled) {
                        return true;
                    }
                } else if (c is Graphic g) {
                    hasTarget = true;
                    if (g.isActiveAndEnabled && g.raycastTarget) {
                        return true;
                    }
                }
            }
            return !hasTarget;
        }

        private static PointerEventData NewData(Vector2 position) {
            PointerEventData data = new PointerEventData();
            data.position = position;
            return data;
        }

        // The press: OnPointerDown, then OnInitializePotentialDrag on the drag handler. Returns the object that
        // takes the release (the pointer-down handler, else the click handler), as Unity's pointerPress.
        private static GameObject Press(GameObject go, PointerEventData data) {
            GameObject press = HandlerObject<IPointerDownHandler>(go);
            ExecuteOn<IPointerDownHandler>(press, h => h.OnPointerDown(data));
            if (press == null) {
                press = HandlerObject<IPointerClickHandler>(go);
            }
            ExecuteOn<IInitializePotentialDragHandler>(HandlerObject<IDragHandler>(go), h => h.OnInitializePotentialDrag(data));
            return press;
        }

        // Like ExecuteEvents.GetEventHandler: go or its nearest ancestor with a component that can take T.
        private static GameObject HandlerObject<T>(GameObject go) where T : IEventSystemHandler {
            if (go == null) {
                return null;
            }
            for (Transform t = go.transform; t != null; t = t.parent) {
                if (Handlers<T>(t.gameObject).Count > 0) {
                    return t.gameObject;
                }
            }
            return null;
        }

        // Like ExecuteEvents.Execute: every component of go implementing T, on an active object, enabled if a Behaviour.
        private static bool ExecuteOn<T>(GameObject go, Action<T> send) where T : IEventSystemHandler {
            List<T> handlers = Handlers<T>(go);
            foreach (T h in handlers) {
                send(h);
            }
            return handlers.Count > 0;
        }

        private static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler {
            List<T> result = new List<T>();
            if (go == null || !go.activeInHierarchy) {
                return result;
            }
            foreach (Component c in Components(go)) {
                if (c is T h && c != null && (!(c is Behaviour b) || b.isActiveAndEnabled)) {
                    result.Add(h);
                }
            }
            return result;
        }

        private static Component[] Components(GameObject go) {
            return go.GetComponents<Component>();
        }
    }
}
