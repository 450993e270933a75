/*
 * Unity component whose Awake, Start and Update callbacks all have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdScript : MonoBehaviour {
    void Awake()
    {
    }
    void Start () 
    {
    }
    void Update () 
    {
    }
}
