// Stand-in for UnityEngine.CharacterController (Unity engine): SimpleMove on flat ground.
namespace UnityEngine {
    public class CharacterController : Collider {
        // Moves by speed per second over the ground (y of speed is ignored); the ground is flat, so
        // the controller stays grounded and the call returns true.
        public bool SimpleMove(Vector3 speed) {
            transform.position += new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            return true;
        }
    }
}
