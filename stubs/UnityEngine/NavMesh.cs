// Stand-in for UnityEngine.AI.NavMesh (Unity engine; in UnityEngine as the game names it): a flat walkable plane y = 0.
namespace UnityEngine {
    public static class NavMesh {
        // The nearest walkable point is straight below/above on y = 0, found when it lies within maxDistance.
        // On a miss the hit position is at infinity, as in Unity.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
            if (System.Math.Abs(sourcePosition.y) <= maxDistance) {
                hit = new NavMeshHit(new Vector3(sourcePosition.x, 0f, sourcePosition.z));
                return true;
            }
            hit = new NavMeshHit(new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity));
            return false;
        }
    }
}
