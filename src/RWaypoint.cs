using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class RWaypoint : MonoBehaviour {
  public List<RWaypoint> paths;
  public GameObject claimed;
  public Color debugColor = new Color();

  public void OnDrawGizmos() {
    Gizmos.color = debugColor;
    Gizmos.DrawSphere(transform.position, 0.3f);
    // All() stops at the first false, so a null entry returns true and the entries after it are
    // still drawn and linked.
    paths.All(path => {
      if (path == null) {
        return true;
      }
      Gizmos.DrawLine(transform.position, path.transform.position);
      return true;  // dummy return so the predicate works
    });
  }

  private void OnValidate() {
    paths.All(path => {
      if (path == null) {
        return true;
      }
      // Makes every link two-way in the editor by adding this waypoint to each neighbour's list.
      if (!path.paths.Contains(this)) {
        path.paths.Add(this);
      }
      return true;  // dummy return so the predicate works
    });
  }

  void Start() {
    if(claimed != null) {
      StartCoroutine(Claim(claimed));
    }
  }
	
  public virtual IEnumerator Claim(GameObject character) {
    claimed = character;

    float speed = 1.0f;
    float distance = (character.transform.position - transform.position).magnitude;
    // At a speed of 1 unit per second, a waypoint 3 units away takes a 3 s tween.
    float duration = distance / speed;

    LeanTween.move(character, transform.position, duration);

    yield return new WaitForSeconds(duration);

    yield return Perform(character);
  }

  public virtual IEnumerator Perform(GameObject character) {
    if (paths.Count > 0) {
      while (claimed == character) {
        RWaypoint randomPath = paths[Random.Range(0, paths.Count)];
        if(randomPath != null && randomPath.claimed == null) {
          // The claim is released before the neighbour claims the character, so the character is
          // only ever held by one waypoint at a time.
          claimed = null;
          StartCoroutine(randomPath.Claim(character));
          yield break;
        }
        yield return null;
      }
    }
    // With no paths the character stays here and claimed remains set.
    yield return null;
  }
}
