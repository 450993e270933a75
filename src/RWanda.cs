using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

[RequireComponent(typeof(NavMeshAgent))]
public class RWanda : MonoBehaviour {
  private NavMeshAgent nav;
  public float distanceMin = 1.0f;
  public float distanceMax = 5.0f;
  public float timeMin = 2.0f;
  public float timeMax = 10.0f;

  void Awake() {
    nav = GetComponent<NavMeshAgent>();
    // Stops the agent from turning the transform. Only its position is driven.
    nav.updateRotation = false;
  }

  void Start() {
    StartCoroutine(Wanda());
  }
	
  private IEnumerator Wanda() {
    while(true) {
      Vector3 direction = Random.insideUnitSphere;
      // The first term is distanceMin along the direction, so the target lies between distanceMin
      // and distanceMax of the current position.
      Vector3 randomPosition = transform.position + direction * (distanceMin / direction.magnitude) + direction * (distanceMax - distanceMin);
      NavMeshHit hit;
      NavMesh.SamplePosition(randomPosition, out hit, distanceMax, 1);
      nav.destination = hit.position;

      // A new target is chosen after this wait whether or not the last one was reached.
      float duration = Random.Range(timeMin, timeMax);
      yield return new WaitForSeconds(duration);
    }
  }
}
