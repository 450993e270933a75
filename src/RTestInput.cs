/*
 * Stores the screen positions where the left mouse button is pressed and released, and logs each
 * press.
 */
using UnityEngine;

public class RTestInput : MonoBehaviour {
  public Vector2 initMousePos;
  public Vector2 endMousePos;
  
  void Start () {
    
  }
  
  void Update () {
    if(Input.GetMouseButtonDown((int)MouseButton.LEFTMOUSEBUTTON)) {
      initMousePos = Input.mousePosition;
      Debug.Log("mouse is down at " + initMousePos);
    }
    if(Input.GetMouseButtonUp((int)MouseButton.LEFTMOUSEBUTTON)) {
      endMousePos = Input.mousePosition;
    }
  }
}
