/*
 * Counts DerbyGround trigger contacts on this collider. After more than 100 consecutive physics
 * steps with any contact, it calls the car's RespawnPlayerButton and restarts the count.
 */
using UnityEngine;

namespace CarDerby2017
{
	public class CarUpsideDownFix : MonoBehaviour
	{
		int noOfIntruders = 0;
		CarController carController;
		int intrudersStrength = 0;

		void Start()
		{
			carController = gameObject.transform.root.gameObject.GetComponent<CarController>();
		}

		void OnTriggerEnter(Collider other)
		{
			if (other.gameObject.CompareTag("DerbyGround"))
			{
				noOfIntruders = noOfIntruders + 1;
			}
		}

		void OnTriggerExit(Collider other)
		{
			if (other.gameObject.CompareTag("DerbyGround"))
			{
				noOfIntruders = noOfIntruders - 1;
				// Clamped so an exit without a matching enter cannot push the count below zero.
				noOfIntruders = Mathf.Max(noOfIntruders, 0);
			}
		}

		void FixedUpdate()
		{
			if (noOfIntruders > 0)
			{
				intrudersStrength = intrudersStrength + 1;
			}
			else
			{
				// Any step without ground contact resets the run.
				intrudersStrength = 0;
			}

			if (intrudersStrength > 100)
			{
				carController.RespawnPlayerButton();

				intrudersStrength = 0;
			}
		}
	}
}
