// Stand-in for UnityEngine.AI.NavMeshHit (Unity engine; in UnityEngine as the game names it): a NavMesh query result.
namespace UnityEngine {
    public struct NavMeshHit {
        Vector3 positionValue;

        public NavMeshHit(Vector3 position) {
            positionValue = position;
        }

        public Vector3 position { get { return positionValue; } }
    }
}
