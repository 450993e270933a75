// Stand-in for UnityEngine.Input (Unity engine): polled mouse, touch and gyro state that the host drives.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Input {
        static Vector3 mousePositionValue;
        static Vector3 mousePositionLastFrame;
        static bool[] held = new bool[3];
        static bool[] down = new bool[3];
        static bool[] up = new bool[3];
        static List<Touch> hostTouches = new List<Touch>();
        static Gyroscope gyroscope = new Gyroscope();

        // Screen pixels, z = 0.
        public static Vector3 mousePosition { get { return mousePositionValue; } }

        public static bool GetMouseButton(int button) { return held[CheckButton(button)]; }
        public static bool GetMouseButtonDown(int button) { return down[CheckButton(button)]; }
        public static bool GetMouseButtonUp(int button) { return up[CheckButton(button)]; }

        static int CheckButton(int button) {
            if (button < 0 || button > 2) throw new ArgumentException("Invalid mouse button index.");
            return button;
        }

        // "Fire1" is the left mouse button, which touches also drive (as on a phone).
        public static bool GetButton(string buttonName) { return held[CheckButtonName(buttonName)]; }
        public static bool GetButtonDown(string buttonName) { return down[CheckButtonName(buttonName)]; }
        public static bool GetButtonUp(string buttonName) { return up[CheckButtonName(buttonName)]; }

        static int CheckButtonName(string buttonName) {
            if (buttonName != "Fire1") throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            return 0;
        }

        public static int touchCount { get { return CurrentTouches().Count; } }

        public static Touch GetTouch(int index) {
            List<Touch> list = CurrentTouches();
            if (index < 0 || index >= list.Count) throw new ArgumentException("Index out of bounds.");
            return list[index];
        }

        public static Touch[] touches { get { return CurrentTouches().ToArray(); } }

        public static Gyroscope gyro { get { return gyroscope; } }

        // Touches set by the host, or else one touch that follows the left mouse button.
        static List<Touch> CurrentTouches() {
            if (hostTouches.Count > 0) return hostTouches;
            List<Touch> list = new List<Touch>();
            if (held[0] || down[0] || up[0]) {
                TouchPhase phase;
                if (down[0]) phase = TouchPhase.Began;
                else if (up[0]) phase = TouchPhase.Ended;
                else if (mousePositionValue.x != mousePositionLastFrame.x || mousePositionValue.y != mousePositionLastFrame.y) phase = TouchPhase.Moved;
                else phase = TouchPhase.Stationary;
                Touch t = new Touch();
                t.position = mousePositionValue;
                t.phase = phase;
                list.Add(t);
            }
            return list;
        }

        // ---- host API ----

        public static void SetMousePosition(Vector3 position) {
            mousePositionValue = new Vector3(position.x, position.y, 0f);
        }

        public static void PressMouse(int button) {
            CheckButton(button);
            if (!held[button]) down[button] = true;
            held[button] = true;
        }

        public static void ReleaseMouse(int button) {
            CheckButton(button);
            if (held[button]) up[button] = true;
            held[button] = false;
        }

        // Replaces this frame's touches. The first one also moves and presses/releases the left mouse
        // button, as Unity's mouse simulation on a touch screen does.
        public static void SetTouches(params Touch[] newTouches) {
            hostTouches = new List<Touch>(newTouches);
            if (newTouches.Length == 0) return;
            Touch first = newTouches[0];
            SetMousePosition(first.position);
            if (first.phase == TouchPhase.Ended || first.phase == TouchPhase.Canceled) ReleaseMouse(0);
            else PressMouse(0);
        }

        // End of frame: clears Down/Up edges, ended touches go away and the others become Stationary.
        public static void NextFrame() {
            for (int i = 0; i < 3; i++) {
                down[i] = false;
                up[i] = false;
            }
            List<Touch> next = new List<Touch>();
            foreach (Touch t in hostTouches) {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                Touch s = t;
                s.phase = TouchPhase.Stationary;
                next.Add(s);
            }
            hostTouches = next;
            mousePositionLastFrame = mousePositionValue;
        }

        // Host.Reset: nothing pressed, no touches, a fresh gyro.
        public static void ResetInput() {
            mousePositionValue = Vector3.zero;
            mousePositionLastFrame = Vector3.zero;
            held = new bool[3];
            down = new bool[3];
            up = new bool[3];
            hostTouches = new List<Touch>();
            gyroscope = new Gyroscope();
        }
    }
}
