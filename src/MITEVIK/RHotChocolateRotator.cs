using UnityEngine;
using LP;

namespace MITEVIK
{
    /// <summary>
    /// Orbits this object around a target on the z axis at a speed chosen once in initialize.
    /// </summary>
    public class RHotChocolateRotator : MonoBehaviour
    {
        public Transform target;
        public float minSpeed;
        public float maxSpeed;
        public float speedOffset;
        public float currentSpeed;

        public virtual void initialize(Transform _target)
        {
            // Pick a clockwise direction for the topping to rotate.
            int direction = 1;

            // Based on the direction, select a random speed value ranging from the given speed constraints and given speed offset.
            if (direction > 0)
            {
                // Picks a speed between maxSpeed minus speedOffset and maxSpeed, e.g. max 90 and
                // offset 30 gives 60 to 90 degrees per second.
                currentSpeed = UnityEngine.Random.Range(maxSpeed - speedOffset, maxSpeed);
            }
            else
            {
                currentSpeed = UnityEngine.Random.Range(minSpeed + speedOffset, minSpeed);
            }

            target = _target;
        }

        private void Update()
        {
            // Speed is scaled by deltaTime, so rotation stops while the game is paused.
            transform.RotateAround(target.position, Vector3.forward, Time.deltaTime * currentSpeed);
        }
    }
}
