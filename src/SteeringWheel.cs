using UnityEngine;

/// <summary>
/// The on-screen steering wheel: a touch turns it, and it turns back to centre once let go.
/// GetInput is its angle as a share of the full lock, -1 to 1.
/// </summary>
public class SteeringWheel : MonoBehaviour
{
	public float maximumSteeringAngle = 200f;
	public float wheelReleasedSpeed = 350f;
	private float wheelAngle;
	private bool wheelBeingHeld;

	public float GetInput()
	{
		return wheelAngle / maximumSteeringAngle;
	}

	void OnPress(bool isDown)
	{
		wheelBeingHeld = isDown;
	}

	/// <summary>
	/// The touch drags the wheel round by that many degrees, clockwise positive.
	/// </summary>
	void OnDrag(float degrees)
	{
		wheelBeingHeld = true;
		wheelAngle = Mathf.Clamp(wheelAngle + degrees, -maximumSteeringAngle, maximumSteeringAngle);
		transform.localEulerAngles = new Vector3(0, 0, -wheelAngle);
	}

	void Update()
	{
		if (wheelBeingHeld || wheelAngle == 0)
			return;
		wheelAngle = Mathf.MoveTowards(wheelAngle, 0, wheelReleasedSpeed * Time.deltaTime);
		transform.localEulerAngles = new Vector3(0, 0, -wheelAngle);
	}
}
