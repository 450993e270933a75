// Stand-in for UnityEngine.Gizmos (Unity engine): editor-only drawing, no-ops here.
namespace UnityEngine {
    public static class Gizmos {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius) {
        }

        public static void DrawLine(Vector3 from, Vector3 to) {
        }
    }
}
