/*
 * Each frame, switches the assigned camera off while another camera is active, and back on once
 * none remain.
 */
using UnityEngine;
public class RCameraManager : MonoBehaviour
{

    public Camera cam;

    private bool isEnabled = true;
	// Update is called once per frame
	void Update () 
    {
        if(isEnabled && Camera.allCamerasCount > 1)
        {
            cam.enabled = false;
            isEnabled = false;
        }

        // Disabled cameras aren't counted, so zero means no other camera is active.
        if(!isEnabled && Camera.allCamerasCount == 0)
        {
            cam.enabled = true;
            isEnabled = true;
        }
	}
}
