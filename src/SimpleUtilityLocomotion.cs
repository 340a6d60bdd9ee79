/*
 * Turns the object to the main camera's yaw plus an angle, keeping its own pitch and roll. An
 * angle of zero puts the object's back toward the camera.
 */
using UnityEngine;

public class SimpleUtilityLocomotion : MonoBehaviour {

    public GameObject MainOrbitCamera;

    public void RotateWithReferenceToCamera(float Angle)
    {
        Quaternion SwitchRotationTo = Quaternion.Euler(transform.eulerAngles.x, Camera.main.transform.eulerAngles.y + Angle, transform.eulerAngles.z);
        transform.rotation = SwitchRotationTo;
    }

    public void CenteralizeCameraOnPlayerBack()
    {
        RotateWithReferenceToCamera(0);
    }

}
