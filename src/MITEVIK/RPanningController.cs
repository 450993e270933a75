/*
 * Turns the linked RTownPanning off while this component is enabled and back on when it is
 * disabled.
 */
using UnityEngine;

namespace MITEVIK {
  public class RPanningController : MonoBehaviour {
    public RTownPanning panning;

    void OnEnable() {
      if (panning != null) {
        panning.enabled = false;
        Debug.Log("wheee");
      }
    }

    void OnDisable() {
      if (panning != null) {
        panning.enabled = true;
        Debug.Log("wheee");
      }
    }
  }
}
