using UnityEngine;

/// <summary>
/// The crosshair at the centre of the screen: its ray goes from the main camera straight ahead.
/// </summary>
public class UGUICrossHair : MonoBehaviour
{
	public static UGUICrossHair Instance;

	void Awake()
	{
		Instance = this;
	}

	public Ray RaycastFromCrossHair()
	{
		Transform cameraTransform = Camera.main.transform;
		return new Ray(cameraTransform.position, cameraTransform.forward);
	}
}
