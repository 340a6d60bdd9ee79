/*
 * Plays the opening countdown before a derby round. Outside the demo scene it hides the map, the
 * controls and the HUD items, then plays a sound and spins the "321" object for 3 seconds. Next it
 * starts spawning persons and the camera, waits a second, moves the "GO" object for a second, and
 * restores the map and the health display. The demo scene skips the countdown and only starts
 * spawning.
 */
using UnityEngine;
using System.Collections;

namespace CarDerby2017
{
	public class GameStartAnim : MonoBehaviour
	{

		public GameObject gameObject321;
		public GameObject gameObjectGO;

		private void Start()
		{
			//In demo scene, let the persons move around at game start
			if (ManagerOperations.instance && ManagerOperations.instance.isDemoScene)
				ManagerOperations.instance.personAccounts.StartSpawningPersons();
		}

		public void Start321Animation()
		{
			// Started by name, so it can also be stopped by the same string name.
			StartCoroutine("StartAnimation");
		}

		public IEnumerator StartAnimation()
		{
			//Demo scene do not contain '321' count effect
			if (ManagerOperations.instance.isDemoScene)
			{
				ManagerOperations.instance.personAccounts.StartSpawningPersons();
			}
			else
			{
				ManagerOperations.instance.Map.SetActive(false);
				ManagerOperations.instance.CNCControls.SetActive(false);
				ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ToggleSwitchableObjects(false);
				ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().playerHealthGO.SetActive(false);

				yield return new WaitForSeconds(.5f);
				GetComponent<AudioSource>().Play();

				float maxTime = 3;
				float t = 0;

				gameObject321.SetActive(true);
				//---3 2 1--- count animation for cars derby.

				while (t < maxTime)
				{
					// The spin runs at 120 degrees per second, so it completes one full turn, to
					// -360, by the end of the 3 seconds.
					gameObject321.transform.localEulerAngles = new Vector3(0, -t * 120, 0);

					yield return null;

					t += Time.deltaTime;
				}

				Destroy(gameObject321);

				//---GO--- animation for cars derby.
				ManagerOperations.instance.personAccounts.StartSpawningPersons();

				GetComponent<CameraController>().enabled = true;
				GetComponent<CameraController>().CameraStart();

				yield return new WaitForSeconds(1);

				t = 1;

				gameObjectGO.SetActive(true);

				while (t > 0)
				{
					// As t falls from 1 toward 0, z = 6/t grows: 6 at the start, 12 at t = 0.5 and
					// 60 at t = 0.1.
					gameObjectGO.transform.localPosition = new Vector3(0, 0, 6 / t);
					yield return null;
					t -= Time.deltaTime;
				}

				Destroy(gameObjectGO);

				ManagerOperations.instance.Map.SetActive(true);
				ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().playerHealthGO.SetActive(true);
			}
		}
	}
}
