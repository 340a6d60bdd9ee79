/*
 * Each frame, activates the engine-sound parent object of this car's VehicleControl only while a
 * level is playing, unpaused, outside the demo scene.
 */
using UnityEngine;

namespace CarDerby2017
{
	public class CarSoundAsst : MonoBehaviour
	{
		VehicleControl vehicleControl;

		void Start()
		{
			vehicleControl = GetComponent<VehicleControl>();
		}

		void Update()
		{
			bool status;
			status = !ManagerOperations.instance.isDemoScene && !ManagerOperations.instance.gamePaused;
			status = status && ManagerOperations.instance.levelPlaying;
			vehicleControl.carSounds.IdleEngine.gameObject.transform.parent.gameObject.SetActive(status);

		}
	}
}
