/*
 * Drags the transform horizontally with the left mouse button and lets it coast after release,
 * slowed by friction and kept between limits taken from the camera viewport. Start calls Reset,
 * which computes the limits and places the object at -startX. Each Update turns mouse movement
 * into velocity, checks the limits and then moves.
 */
using UnityEngine;

namespace MITEVIK {
  public class RTownPanning : MonoBehaviour {
    new private Camera camera;

    public float startX;
    private float leftLimit;
    private float rightLimit;
    public float limit = 50.0f;
    public float mouseSensitivity = 0.015f;
    public float friction = 0.95f;
    public float bounce = 0.1f;
    private Vector2 velocity = new Vector2();
    private Vector3 lastPosition = new Vector3();

    void Start() {
      Reset();
    }

    void Update() {
      if (Input.GetMouseButtonDown((int)MouseButton.LEFTMOUSEBUTTON))
        lastPosition = Input.mousePosition;

      if (Input.GetMouseButton((int)MouseButton.LEFTMOUSEBUTTON)) {
        Vector3 delta = Input.mousePosition - lastPosition;
        velocity.x = delta.x * mouseSensitivity;
        lastPosition = Input.mousePosition;
        // leftLimit is the upper bound on x and rightLimit the lower one; a move that would cross
        // either snaps to it and stops.
        if (transform.position.x + velocity.x > leftLimit) {
          transform.position = new Vector3(leftLimit, transform.position.y, transform.position.z);
          velocity.x = 0.0f;
        }
        if (transform.position.x + velocity.x < rightLimit) {
          transform.position = new Vector3(rightLimit, transform.position.y, transform.position.z);
          velocity.x = 0.0f;
        }
      } else {
        if (transform.position.x + velocity.x > leftLimit) {
          transform.position = new Vector3(leftLimit, transform.position.y, transform.position.z);
          // Once released, hitting a limit rebounds inward at bounce (10%) of the speed.
          velocity.x = -Mathf.Abs(velocity.x) * bounce;
        }
        if (transform.position.x + velocity.x < rightLimit ) {
          transform.position = new Vector3(rightLimit, transform.position.y, transform.position.z);
          velocity.x = Mathf.Abs(velocity.x) * bounce;
        }
      }

      transform.Translate(new Vector3(velocity.x, velocity.y, 0.0f));
      // At 0.95 per frame, a release speed falls to about half in 14 frames.
      velocity *= friction;
    }

    public void Reset(Camera camera = null) {
      if (camera == null)
        camera = Camera.main;
      this.camera = camera;

      // Viewport x values 0 and 1 give the world x of the screen's left and right edges; the y
      // values are not used.
      Vector3 min = camera.ViewportToWorldPoint(new Vector3(0.0f, 1.0f));
      Vector3 max = camera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f));

      leftLimit = min.x;
      // For example, edges at -5 and 5 with a limit of 50 allow x from -45 to -5.
      rightLimit = -limit + max.x;
      transform.position = new Vector3(-startX, transform.position.y, transform.position.z);
    }
  }
}
