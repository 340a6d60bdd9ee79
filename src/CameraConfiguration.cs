/*
 * Holds camera settings as plain serializable fields with no behaviour, so Unity can show and save
 * them in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class CameraConfiguration
{
    public ConfigurationMode configurationMode;
    public float xSpeed;
    public float ySpeed;
    public float yMinLimit;
    public float yMaxLimit;
    public float cameraDistance;
    public Vector3 targetOffset;
    public bool StickToBack;
}
