using UnityEngine;

/// <summary>
/// Sets the hero's running speed: a sprint multiplies the character's normal speed, and the reset
/// puts it back.
/// </summary>
public class PlayerHandler : MonoBehaviour
{
	private float normalMoveSpeed = -1f;

	public void UpdateLocomotionSpeed(float speedMultiplier)
	{
		ThirdPersonCharacter character = GetComponent<ThirdPersonCharacter>();
		if (normalMoveSpeed < 0)
			normalMoveSpeed = character.moveSpeed;
		character.moveSpeed = normalMoveSpeed * speedMultiplier;
	}

	public void ResetNormalMovementSpeed()
	{
		if (normalMoveSpeed >= 0)
			GetComponent<ThirdPersonCharacter>().moveSpeed = normalMoveSpeed;
	}
}
