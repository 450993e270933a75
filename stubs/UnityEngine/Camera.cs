// Stand-in for UnityEngine.Camera (Unity engine): an orthographic 2D camera with the game's point conversions.
using System.Collections.Generic;

namespace UnityEngine {
    public class Camera : Behaviour {
        // Cameras that are enabled on active objects, in the order they were enabled.
        static readonly List<Camera> live = new List<Camera>();

        float size = 5f;

        // Half the view height in world units.
        public float orthographicSize {
            get { return size; }
            set { size = value; }
        }

        void OnEnable() {
            if (!live.Contains(this)) live.Add(this);
        }

        void OnDisable() {
            live.Remove(this);
        }

        static List<Camera> LiveCameras() {
            live.RemoveAll(c => c == null);
            List<Camera> list = new List<Camera>();
            foreach (Camera c in live)
                if (c.isActiveAndEnabled) list.Add(c);
            return list;
        }

        // The first enabled camera on an active object (tags are not used by the game), or null.
        public static Camera main {
            get {
                List<Camera> list = LiveCameras();
                return list.Count > 0 ? list[0] : null;
            }
        }

        public static int allCamerasCount { get { return LiveCameras().Count; } }

        float HalfWidth() {
            return size * Screen.width / (float)Screen.height;
        }

        // Screen pixels (z = distance in front of the camera) to world space.
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        // Viewport 0..1 (z = distance in front of the camera) to world space.
        public Vector3 ViewportToWorldPoint(Vector3 position) {
            Vector3 local = new Vector3((position.x * 2f - 1f) * HalfWidth(), (position.y * 2f - 1f) * size, position.z);
            return transform.position + transform.rotation * local;
        }

        // World space to screen pixels, z = distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float vx = local.x / (2f * HalfWidth()) + 0.5f;
            float vy = local.y / (2f * size) + 0.5f;
            return new Vector3(vx * Screen.width, vy * Screen.height, local.z);
        }
    }
}
