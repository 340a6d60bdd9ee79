/*
 * Drives one derby car by feeding steering, throttle, brake and handbrake into a VehicleControl,
 * either from outside callers or from its own AI. Once StartAIMovement runs, one coroutine re-aims
 * the car every 0.2 seconds according to carAIMode. A second coroutine re-rolls that mode every 5
 * seconds. Trigger contacts lead a car through the waypoint chain back into the arena, and only
 * reaching the end of that chain releases ReturningToArena. Every input passes through a stuck
 * check that either offers the player a respawn or flips an AI car with torque.
 */
using EVP;
using System.Collections;
using UnityEngine;

namespace CarDerby2017
{
	public class CarController : MonoBehaviour
	{
		public enum MoveTypes { ClockwiseLoop, AntiClockwiseLoop, Attack };
		public MoveTypes defaultRoamingType;

		public ManagerOperations managerOperations;

		public bool isPlayerCar;
		public Transform leftDoor;

		public GameObject carMeshStatic;
		public GameObject CarMeshDynamic;

		public Transform driversPos;
		public Transform beforeDoorOpeningPos;
		public Transform afterDoorOpeningPos;

		/// <summary>
		/// Drag read in Awake; return-to-arena raises drag to this plus 1.5, and reaching the last
		/// waypoint restores it.
		/// </summary>
		public float rbDrag;

		public float timeToOpenDoor = 1;
		public float timeToCloseDoor = 1;

		public EVP.VehicleController vehicleController;

		public GameObject mainWheelColliders;
		public GameObject dummyWheelColliders;

		[HideInInspector]
		public CarHealth carHealth;

		public VehicleControl VC;

		//Normal Values to refill project
		public float OriginalMass;
		public float OriginalMaxSpeed;

		public Transform targetTransform; //used in attack mode
		public CarAIMode carAIMode;

		/// <summary>
		/// Builds toward the throttle while the car barely moves; reaching magnitude 0.99 counts as
		/// stuck.
		/// </summary>
		float angerMeasure;

		public Rigidbody objectRigidbody;

		bool aiMovement;

		/// <summary>
		/// Created once in Awake and reused, so StopAIMovement stops the same enumerator that
		/// StartAIMovement started.
		/// </summary>
		IEnumerator AIMovementCoRoutine;

		CommonMethods commonMethods;

		public Transform worldReturningToArenaTransform;

		float currentForwardSpeedLimit;
		float currentBackwardSpeedLimit;

		/// <summary>
		/// Squared sight range, compared against squared distances so no square root is needed.
		/// </summary>
		float sightSquareDistance;

		public Transform frontLeftCorner;
		public Transform backLeftCorner;

		/// <summary>
		/// Chance from the progression manager that each 5-second re-roll picks attack mode.
		/// </summary>
		float probabilityToAttack;

		private void Awake()
		{
			VC = GetComponent<VehicleControl>();

			carHealth = GetComponent<CarHealth>();

			// Must be fetched before ResetVehicleControllerControls, because that call runs
			// CheckIfStuck, which reads the rigidbody velocity.
			objectRigidbody = GetComponent<Rigidbody>();
			ResetVehicleControllerControls();
			AIMovementCoRoutine = AIMovement();
			rbDrag = objectRigidbody.drag;
			VC.enabled =false;
        }

		void Start()
		{
			managerOperations = ManagerOperations.instance;
			commonMethods = CommonMethods.instance;
            probabilityToAttack = managerOperations.progressionManager.GetAttackModeProbability();

            activateStaticCarMesh();

			sightSquareDistance = CommonMethods.instance.sightDistance * CommonMethods.instance.sightDistance;

			if (!managerOperations.isDemoScene)
			{
				StartCoroutine("CheckIfThisCarFalls");
			}

			// Records mass and forward speed limit as they stand 0.3 seconds after Start, so
			// changes made in that window become the stored originals.
			Invoke("CalculateConstraints", 0.3f);
		}

		void CalculateConstraints()
		{
			OriginalMass = objectRigidbody.mass;
			OriginalMaxSpeed = VC.carSetting.LimitForwardSpeed;
		}

		public void AssignTarget(Transform target)
		{
			targetTransform = target;
		}

		public void ChangeMode(CarAIMode carMode)
		{
			// While returning to the arena, outside mode requests are ignored; only the waypoint
			// chain in OnTriggerEnter ends this mode.
			if (carAIMode == CarAIMode.ReturningToArena)
			{
				return;
			}
			carAIMode = carMode;
		}

		public void ResetVehicleControllerControls()
		{
			// Zero steer and throttle with full brake and handbrake, so the car holds still.
			SetVehicleControllerControls(0f, 0f, 1f, 1f);
		}

		public void SetVehicleControllerControls(float steerInput, float throttleInput, float brakeInput, float handbrakeInput)
		{
			CheckIfStuck(throttleInput);

			VC.setInputs(throttleInput, steerInput, brakeInput, handbrakeInput);

		}
		void CheckIfStuck(float throttleValue)
		{
			if (objectRigidbody.velocity.sqrMagnitude < 1.0f)
			{
				// Moves 0.01 per call toward the throttle. At full throttle while stationary, 99
				// calls reach 0.99, which is about 20 seconds at the AI's 0.2-second rate. Reverse
				// throttle drives it toward -0.99 the same way.
				angerMeasure = Mathf.MoveTowards(angerMeasure, throttleValue, .01f);
				if (Mathf.Abs(angerMeasure) >= .99f)
				{
					RespawnPlayerButton();
					angerMeasure = 0;
				}
			}
			else
			{
				angerMeasure = 0;
			}
		}
		public void RespawnPlayerButton()
		{
			// Acts only when a PersonController sits in the car. The player gets a respawn button
			// if the HUD is showing; any other driver's car is rolled by a large torque about its
			// forward axis.
			if (GetComponentInChildren<PersonController>())
			{
				if (GetComponentInChildren<PersonController>().isPlayer)
				{
					if (managerOperations.HUD.activeSelf)
					{
						managerOperations.HUD.GetComponent<HUDMenuEventListner>().ShowRespawnButton();
					}
				}
				else
				{
					objectRigidbody.AddTorque(transform.forward * 50000000.0f);
					DebugNew.Log("Adding torque to enemy car");
				}
			}
		}

		public void OpenDoor()
		{
			StartCoroutine(DoorServant(2, Vector3.zero, new Vector3(0, 60, 0)));
		}

		public void CloseDoor()
		{
			StartCoroutine(DoorServant(2, new Vector3(0, 60, 0), Vector3.zero));
		}

		/// <summary>
		/// Lerps the door's local Euler angles over 1/speed seconds, about half a second at speed
		/// 2. The last assignment pins the exact end angle, because the loop exits before t reaches
		/// 1.
		/// </summary>
		IEnumerator DoorServant(float speed, Vector3 startLocalRotation, Vector3 endLocalRotation)
		{
			leftDoor.localEulerAngles = startLocalRotation;
			float t = 0;

			while (t < 1)
			{
				leftDoor.localEulerAngles = Vector3.Lerp(startLocalRotation, endLocalRotation, t);

				yield return null;

				t += Time.deltaTime * speed;
			}

			leftDoor.localEulerAngles = endLocalRotation;
		}

		public void StartAIMovement()
		{
			if (aiMovement == false)
			{
				// A car spawned outside the arena first follows the waypoint chain from its first
				// point, with extra drag.
				if(ManagerOperations.instance.spawningOutsideMainArena && !CommonMethods.instance.IsWithInTheBoundries(transform.position))
				{
					carAIMode = CarAIMode.ReturningToArena;
					worldReturningToArenaTransform = ManagerOperations.instance.carWaypoints.GetFirstWaypoint();

					objectRigidbody.drag = rbDrag+1.5f; //Required in dynamic spawning
				}

				StartCoroutine(AIMovementCoRoutine);
				// Started by name so StopAIMovement can stop it by the same name.
				StartCoroutine("CheckForNewTargetAssign");
				aiMovement = true;
			}
		}


		public void StopAIMovement()
		{
			if (aiMovement)
			{
				StopCoroutine(AIMovementCoRoutine);
				StopCoroutine("CheckForNewTargetAssign");

				aiMovement = false;
			}
		}

		IEnumerator AIMovement()
		{
			while (true)
			{
				switch (carAIMode)
				{
					case CarAIMode.AttackMode:

						//check if target is still in sight
						if (IsTargetInSight() && commonMethods.IsWithInTheBoundries(transform.position))
						{
							if (takeABreak)
							{
								// During the 2-second break after hitting its target, the car
								// reverses straight back instead of chasing.
								SetVehicleControllerControls(0f, -1, 0, 0);
							}
							else
							{
								TryMoveTowards(targetTransform.position);
							}
						}
						else //if player is not in sight, go in roaming path
						{
							// Target out of sight range or car outside the boundaries: fall back
							// to the roaming path.
							TryMoveTowards(commonMethods.NextLocation(false,transform));
						}
						break;

					case CarAIMode.FreePlayMode:
						TryMoveTowards(commonMethods.NextLocation(true, transform));
						break;

					case CarAIMode.ReturningToArena:
						TryMoveTowards(worldReturningToArenaTransform.position);
						break;
				}

				// Inputs set here persist until the next tick 0.2 seconds later.
				yield return new WaitForSeconds(0.2f);
			}
		}

		private void TryMoveTowards(Vector3 targetPos)
		{
			// Example: a target 30 degrees to the right gives dot 0.5, asin 30 degrees, which maps
			// to 1/3 and is doubled to about 0.67 steer. A target at 90 degrees or more clamps to
			// full steer.
			Vector3 dir = targetPos - transform.position;
			dir.Normalize();

			float dotProduct;

			float steerInput = 0;
			float throttleInput = 0;
			float brakeInput = 0;
			float handbrakeInput = 0;

			//Steering
			dotProduct = Vector3.Dot(transform.right.normalized, dir);
			steerInput = dotProduct;
			// Maps the angle linearly: -90..90 degrees becomes -1..1.
			steerInput = Mathf.Asin(steerInput) * 2 / Mathf.PI;

			dotProduct = Vector3.Dot(transform.forward.normalized, dir);
			if (dotProduct > 0)//car should move forward
			{
				throttleInput = 1;
			}
			else//car should move backward
			{
				throttleInput = -1;
				// When reversing, steering is mirrored so the car still turns toward the target.
				steerInput = -steerInput;
			}

			steerInput = Mathf.Clamp(steerInput * 2, -1f, 1f);

			SetVehicleControllerControls(steerInput, throttleInput, brakeInput, handbrakeInput);
		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.CompareTag("Bullet"))
			{
				if (GetComponentInChildren<PersonController>())//player car
				{
					// Player cars take 4 plus the 1 below, 5 per bullet; other cars take 1.
					if (GetComponentInChildren<PersonController>().isPlayer)
						carHealth.TakeDamage(4f);
				}

				carHealth.TakeDamage(1);

			}

			if (aiMovement)
			{
				if (other.gameObject.CompareTag("PhaseStartCollider"))
				{
					carAIMode = CarAIMode.ReturningToArena;
					worldReturningToArenaTransform = ManagerOperations.instance.carWaypoints.GetFirstWaypoint();

					objectRigidbody.drag = rbDrag + 1.5f; //Required in dynamic spawning

				}
				else if (other.gameObject.CompareTag("CarWaypoint"))
				{
					// Only the waypoint currently being steered to advances the chain; touching
					// any other waypoint does nothing.
					if (worldReturningToArenaTransform == other.transform)
					{
						worldReturningToArenaTransform = ManagerOperations.instance.carWaypoints.GetNextWaypoint(other.gameObject.transform);

						if (worldReturningToArenaTransform == null)
						{
							// A null next waypoint means the chain is finished, so the car resumes
							// free play with normal drag.
							carAIMode = CarAIMode.FreePlayMode;
							objectRigidbody.drag = rbDrag;
						}
					}
				}
			}
		}

		bool IsTargetInSight()
		{
			if(targetTransform==null)
			{
				return false;
			}

			if(commonMethods.GetSquareDistance(transform.position, targetTransform.position)< sightSquareDistance)
			{
				return true;
			}

			return false;
		}
		public IEnumerator CheckForNewTargetAssign()
		{
			while (true)
			{
				yield return new WaitForSeconds(5.0f);

				if(carAIMode != CarAIMode.ReturningToArena)
				{
					if (CommonMethods.RandomBool(probabilityToAttack)) //setting to attack mode
					{
						if(managerOperations.personAccounts.player)//player is still alive
						{
							if (managerOperations.spawningOutsideMainArena)
							{
								// Attack is withheld while the player is still in the spawning
								// area west of spawningArenaMaxX.
								if (managerOperations.personAccounts.player.transform.position.x < managerOperations.spawningArenaMaxX)
								{
									carAIMode = CarAIMode.FreePlayMode;
									continue;
								}
							}

							carAIMode = CarAIMode.AttackMode;
							targetTransform = managerOperations.carAccounts.GetRandomTarget(this);
							// No available target from carAccounts: fall back to free play.
							if (targetTransform == null)
							{
								carAIMode = CarAIMode.FreePlayMode;
							}
						}
						else
						{
							carAIMode = CarAIMode.FreePlayMode;
						}
					}
					else
					{
						carAIMode = CarAIMode.FreePlayMode;
					}
				}

			}
		}

		bool takeABreak=false;

		public void TakeABreak()
		{
			takeABreak = true;
			// Cleared after 2 seconds; a second call in that window schedules another clear.
			Invoke("TakeABreakSetFalse", 2);
		}

		void TakeABreakSetFalse()
		{
			takeABreak = false;
		}

		public void activateStaticCarMesh()
		{
		}

		public void deactiveStaticCarMesh()
		{
		}

		IEnumerator CheckIfThisCarFalls()
		{
			float minHeight = CommonMethods.instance.minHeight;

			while (true)
			{
				yield return new WaitForSeconds(0.1f);
				// Polled every 0.1 seconds; any drop below minHeight reports the car as dead to
				// carAccounts.
				if (transform.position.y < minHeight)
				{
					managerOperations.carAccounts.DeclareDead(this);
				}
			}
		}
	}
}
