/*
 * A waypoint whose overrides only run the base claim and perform steps as nested coroutines on
 * this component.
 */
using UnityEngine;
using System.Collections;

public class RWandaWaypoint : RWaypoint {
  public override IEnumerator Claim(GameObject character) {
    yield return StartCoroutine(base.Claim(character));
  }

  public override IEnumerator Perform(GameObject character) {
    yield return StartCoroutine(base.Perform(character));
  }
}
