using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace MITEVIK {
  /// <summary>
  /// Screen-cover wipe and loading spinner. startTransition plays the wipe; halfway through, while the
  /// screen is covered, onCovered runs (scene loads and RStore2.setView happen then).
  /// </summary>
  public class RTransition : MonoBehaviour {
    public Animator anim;
    public GameObject loadingIcon;
    public float transitionLength = 1.5f;
    public UnityEvent onCovered;

    public void startTransition() {
      anim.Play("Transition");
      StartCoroutine(cover());
    }

    IEnumerator cover() {
      yield return new WaitForSeconds(transitionLength / 2);
      onCovered.Invoke();
    }

    public void enableLoadingIcon() {
      loadingIcon.SetActive(true);
    }

    public void disableLoadingIcon() {
      loadingIcon.SetActive(false);
    }
  }
}
