using UnityEngine;

/// <summary>
/// The driving status the HUD's car buttons keep (curStatus), and the player car's respawn, which
/// puts it back upright where it started.
/// </summary>
public class WheelControllerGenericNew : MonoBehaviour
{
	public class Status
	{
		public int turn, indi, lastIndi;
		public bool engine = true, isHazard, isWiper, seatbelt, sportsMode;
	}

	public static bool isFirstTime = true;
	public static Status curStatus = new Status();

	private Vector3 startPosition;
	private Quaternion startRotation;

	void Start()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	public void Respawn()
	{
		transform.position = startPosition + Vector3.up;
		transform.rotation = startRotation;
		Rigidbody body = GetComponent<Rigidbody>();
		if (body)
		{
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
		}
	}
}
