/*
 * Switches a person between one animated physics body and a ragdoll of child bodies. Awake keeps
 * the ragdoll inert and leaves only the root body active. A hit from any object whose root is
 * tagged Car, at more than 15 units per second of relative speed while walking freely or walking
 * to a car, triggers the death path. That path releases the car if the person was heading to one,
 * schedules a respawn after 3 seconds, turns on the ragdoll and destroys the object 10 seconds
 * later.
 */
using UnityEngine;

namespace CarDerby2017
{
	public class DeathHelper : MonoBehaviour
	{
		private PersonController personController;

		private void Awake()
		{
			personController = GetComponent<PersonController>();
			SetRigidbodyKinematicInChildren(true);
			SetColliderStatesInChildren(false);
			// GetComponentsInChildren also returns this object's own components, so the root
			// Rigidbody and Collider must be restored after the loops above.
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Collider>().enabled = true;
		}

		private void OnCollisionEnter(Collision collision)
		{
			//Check if the person collided with the 'Car' having tag 'Car' else return
			if (!collision.gameObject.transform.root.gameObject.CompareTag("Car"))
				return;

			//if the person is in 'FreeWalk' mode or 'WalkTowardsCar' mode
			if ((personController.personMode == PersonMode.FreeWalk) || (personController.personMode == PersonMode.WalkTowardsCar))
			{
				float relativeCollisionVelocityMagnitude = collision.relativeVelocity.magnitude;

				if (relativeCollisionVelocityMagnitude > 15f)
				{
					// A person still walking to a car is removed from that car before dying, so
					// the car is not left waiting for them.
					if (personController.personMode == PersonMode.WalkTowardsCar)
						personController.carStatus.Evacuate(personController);

					// The object lives for 10 more seconds, so this 3-second respawn call fires
					// before it is destroyed.
					Invoke("RespawnPerson", 3f);
					DestroyPerson();
				}
			}
		}

		private void RespawnPerson()
		{
			ManagerOperations.instance.personAccounts.RespawnPerson(personController);
		}

		public void DestroyPerson()
		{
			personController.Ragdoll_Spawn();
			SetRigidbodyKinematicInChildren(false);
			SetColliderStatesInChildren(true);
			// This is the reverse of Awake: the children carry the physics, and the root body is
			// frozen and its collider turned off.
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Collider>().enabled = false;
			GetComponent<Animator>().enabled = false;
			GetComponent<ThirdPersonCharacter>().enabled = false;
			GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
			GetComponent<NavMeshController>().enabled = false;
			GetComponent<PersonController>().enabled = false;
			CommonMethods.instance.DestroyGameObjecUsingCoroutine(gameObject, 10f);
		}

		private void SetRigidbodyKinematicInChildren(bool isKinematicState)
		{
			Rigidbody[] rigidBodies = GetComponentsInChildren<Rigidbody>();

			for (int i = 0; i < rigidBodies.Length; i++)
			{
				rigidBodies[i].isKinematic = isKinematicState;
			}
		}

		private void SetColliderStatesInChildren(bool isEnabled)
		{
			Collider[] colliders = GetComponentsInChildren<Collider>();

			for (int i = 0; i < colliders.Length; i++)
			{
				colliders[i].enabled = isEnabled;
			}
		}
	}
}
