using System.Collections;
using UnityEngine;

namespace CarDerby2017
{
	public class CarStanding : MonoBehaviour
	{
		bool localCoroutineRunning;

		void OnTriggerEnter(Collider other)
		{
			if (other.gameObject.transform.root.gameObject.CompareTag("Terrain"))
			{
				if (localCoroutineRunning == false)
				{
					StartCoroutine(RotatingStraight(transform.root));
				}

			}
		}

		IEnumerator RotatingStraight(Transform objectToRotate)
		{
			localCoroutineRunning = true;
			Vector3 oldLocalEulerAngles = objectToRotate.transform.localEulerAngles;

			// Waits one frame before acting and then applies the angles captured before it, so a
			// tilt of more than 20 degrees on x or z is levelled to that earlier yaw.
			yield return null;

			// Euler angles come back in 0..360, so each is read as a signed angle from 0: a small
			// negative tilt near 360 does not pass this check.
			if (Mathf.Abs(Mathf.DeltaAngle(0, oldLocalEulerAngles.x)) > 20 || Mathf.Abs(Mathf.DeltaAngle(0, oldLocalEulerAngles.z)) > 20)
			{
				Vector3 newLocalEulerAngles = new Vector3(0, oldLocalEulerAngles.y, 0);
				objectToRotate.transform.localEulerAngles = newLocalEulerAngles;
			}
			localCoroutineRunning = false;
		}
	}
}
