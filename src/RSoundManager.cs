using UnityEngine;

/// <summary>
/// RPizzacade.Awake finds this with GetComponentInChildren when it is not assigned in the
/// inspector.
/// </summary>
public class RSoundManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
