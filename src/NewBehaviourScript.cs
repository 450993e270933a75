/*
 * Unity component whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

    void Start () 
    {
    }
    void Update () 
    {
    }

}
