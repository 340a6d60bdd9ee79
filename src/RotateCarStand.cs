/*
 * Spins the object about its Y axis at about 10 degrees per second.
 */
using UnityEngine;

public class RotateCarStand : MonoBehaviour
{
	private float speed = 10;

	void Start ()
	{
	
	}

	void FixedUpdate ()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the rotation stays
		// frame-rate independent.
		transform.Rotate (0, Time.deltaTime * speed, 0);
	}
}
