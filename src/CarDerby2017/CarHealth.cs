/*
 * Tracks a car's health and optional armor, turns collisions and bullet hits into damage, and
 * shows the result on a floating bar or the player HUD and through engine smoke. A collision with
 * a car whose root is tagged Car hurts the other car, scaled by impact speed and doDamageFactor,
 * so each car in a crash damages its opponent. While armor is active it absorbs all damage; once
 * spent, the guard pieces fly off, CarDamage is re-enabled, and later hits lower health until
 * DeclareDead at zero. Armor and upgrade setup read the player's choices from UserPrefs and
 * VehicleManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CarDerby2017
{
	[RequireComponent(typeof(CarController))]
	public class CarHealth : MonoBehaviour
	{
		public GameObject[] HighEndEffects;
		/// <summary>
		/// 0.1 for ordinary car-on-car hits, raised to 1 while playerCollisionChecker's timer is
		/// positive.
		/// </summary>
		private float DamageReducer;		
		public Collider WeakPoint1, WeakPoint2;
		CarController carController;

		public float maxHealth;
		public float currHealth;
		public float doDamageFactor;
		/// <summary>
		/// Reciprocal of maxHealth, kept in step so ratios need only a multiply.
		/// </summary>
		float invMaxHealth;
		public Canvas healthCanvas;
		public Image healthFillImage;
		public Color fullColor;
		public Color emptyColor;
		public ParticleSystem smoke;
		ParticleSystem.EmissionModule emissionModule;

		public float HealthToSwitch=30;
		AudioSource collisionSound;


		bool isDemoScene;

		HUDMenuEventListner eventListenerHUD;

		public MeshRenderer[] destructableObjects;
		public ParticleSystem sparks;

		void Awake()
		{
			carController = GetComponent<CarController>();
			if (ManagerOperations.instance && ManagerOperations.instance.HUD)
			{
				eventListenerHUD = ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>();
			}
			emissionModule = smoke.emission;
			// Health starts full and the bar stays hidden until the first damage enables it.
			ResetHealth();
			SetBarColorSizeAndSmoke();
			healthCanvas.enabled = false;
			GetCollisionSoundSource();

			if (ManagerOperations.instance)
			{
				isDemoScene = ManagerOperations.instance.isDemoScene;
			}

			if (isDemoScene)
			{
				// Demo scenes have no health bar at all; LateUpdate, SetMaxHealth and TakeDamage
				// return early before touching it.
				Destroy(healthCanvas.gameObject);
			}
		}

		void GetCollisionSoundSource()
		{
			AudioSource[] audioSrces = GetComponentsInChildren<AudioSource>();

			for (int i = 0; i < audioSrces.Length; i++)
			{
				// Takes the first child AudioSource on an object named Crash; TakeDamage retries
				// the lookup while none is found.
				if (audioSrces[i].gameObject.name=="Crash")
				{
					collisionSound = audioSrces[i];
					return;
				}
			}
		}

		public void SetMaxHealth(float newMaxHealth)
		{
			if (isDemoScene)
			{
				return;
			}

			if(!isPlayer)
			{
				healthCanvas.enabled = true;
			}

			// Keeps the health ratio. Example: 50 of 100 with a new max of 200 becomes 50 * 200 /
			// 100 = 100.
			currHealth = (currHealth * newMaxHealth) * invMaxHealth;
			maxHealth = newMaxHealth;
			invMaxHealth = 1.0f / maxHealth;
		}

		public void doExtraDamage(Collision collision)
		{
			DebugNew.Log(gameObject.name);
			float collisionImpactMagnitude = collision.relativeVelocity.magnitude;
			// Weak-point hits damage this car itself, on top of the normal damage dealt to the
			// other car.
			MakeDamage(GetComponent<CarHealth>(), collisionImpactMagnitude * doDamageFactor);
		}

		void OnCollisionEnter(Collision collision)
		{
			DamageReducer = 0.1f;
			if ((collision.gameObject.transform.root.gameObject.CompareTag("Car")) | ((collision.gameObject.transform.root.gameObject.CompareTag("Car"))))
			{

				if (isPlayer)
				{
					// Any player collision arms the full-strength window for every car that shares
					// playerCollisionChecker.
					playerCollisionChecker.collisionTime = 10.0f;
				}
				if (playerCollisionChecker.collisionTime > 0)
				{
					DamageReducer = 1.0f;

				}

				float collisionImpactMagnitude = collision.relativeVelocity.magnitude;

				if (WeakPoint1 && WeakPoint2 && DamageReducer == 1.0f)
				{
					if ((collision.contacts[0].thisCollider == WeakPoint1) || (collision.contacts[0].thisCollider == WeakPoint2))
					{
						doExtraDamage(collision);
					}
				}

				// Example: impact speed 20 with doDamageFactor 0.5 deals 10 at full strength, or 1
				// with the 0.1 reducer, to the other car's root CarHealth, if it has one.
				MakeDamage(collision.gameObject.transform.root.gameObject.GetComponent<CarHealth>(), collisionImpactMagnitude * doDamageFactor * DamageReducer);

				// Only impacts faster than 5 produce sparks and may knock off parts.
				if (collisionImpactMagnitude > 5)
				{
					CheckForAnyObjectToBreak(collision.contacts[0].point);
				}


				if (carController.targetTransform != null)
				{
					if (collision.gameObject.transform.root.transform == carController.targetTransform.root)
					{
						// Hitting its own attack target makes an AI car back off for 2 seconds.
						carController.TakeABreak();
					}
				}
			}
		}

		void MakeDamage(CarHealth derbyHealth, float damage)
		{
			if (derbyHealth)
			{
				derbyHealth.TakeDamage(damage);
			}
		}

		public void TakeDamage(float damage, bool IsProjectileDamage = false)
		{
			DebugNew.Log("Before Take Damage Called");
			if (collisionSound)
			{
				// The crash sound plays only for the player and only above 5 damage.
				if(isPlayer && damage>5)
				{
					collisionSound.Play();
				}
			}
			else
			{
				GetCollisionSoundSource();
			}

			if (isPlayer)
			{
				ManagerOperations.instance.playerTookDamage = true;

			}
			else if(!ManagerOperations.instance.playerTookDamage & !IsProjectileDamage)
			{
				return;
			}

			DebugNew.Log("Take Damage Called");
			if (isDemoScene)
			{
				return;
			}

			if(healthCanvas)
			{
				if(isPlayer)
				{
					healthCanvas.gameObject.SetActive(false);
				}
				else
				{
					healthCanvas.gameObject.SetActive(true);
				}
			}

			if(isArmorEnabled)
			{
				remainingArmor -= damage;
				// Armor absorbs the whole hit, even beyond what is left; health is untouched while
				// armor is up.
				remainingArmor = Mathf.Max(remainingArmor, 0);

				if(remainingArmor<=0.1f)
				{
					isArmorEnabled = false;
					RemoveAnyArmorAttached(); 
					// Armor below 0.1 counts as gone: guards detach and CarDamage resumes.
					GetComponent<CarDamage>().enabled = true; //start token damaging
				}

				if(isPlayer)
				{
					SetHealthAndArmorOnHUD();
				}
				return;
			}

			healthCanvas.enabled = true;
			currHealth -= damage;
			currHealth = Mathf.Max(currHealth, 0);

			SetBarColorSizeAndSmoke();

			// Health below 0.1 is treated as zero and the car is reported dead.
			if (currHealth <= 0.1f)
			{
				currHealth = 0;

				ManagerOperations.instance.carAccounts.DeclareDead(carController);
			}

			PersonController pController = GetComponentInChildren<PersonController>();
			if (pController)
			{
				if (carController.carAIMode != CarAIMode.ReturningToArena)
					pController.OnDamageReceived(currHealth, HealthToSwitch);
			}
		}

		void SetBarColorSizeAndSmoke()
		{
			float healthRatio = GetHealthRatio();

			if (isPlayer)
			{
				SetHealthAndArmorOnHUD();
            }
			else if (healthFillImage)
			{
				healthFillImage.fillAmount = healthRatio;
				// Hand-written blend: at ratio 0.25 the bar is 25% fullColor and 75% emptyColor.
				healthFillImage.color = (healthRatio * fullColor) + ((1 - healthRatio) * emptyColor);
			}


			// Smoke rises as health falls: 40% health gives an emission rate of 30, full health
			// gives none.
			emissionModule.rate = new ParticleSystem.MinMaxCurve((1 - healthRatio) * 50);
		}

		private void LateUpdate()
		{
			if (isDemoScene)
			{
				return;
			}

			if(!isPlayer)
			{
				// Turns the AI car's health bar toward the main camera after movement each frame.
				healthCanvas.transform.LookAt(Camera.main.transform);
			}
		}

		void ResetHealth()
		{
			currHealth = maxHealth;
			invMaxHealth = 1.0f / maxHealth;
		}

		public void SetHealthAndArmorOnHUD()
		{
			eventListenerHUD.SetCurrentArmor(GetArmorRatio());
			eventListenerHUD.SetCurrentHealth(GetHealthRatio());
		}

		public float GetHealthRatio()
		{
			// Also writes this component back into CarController.carHealth on each call.
			carController.carHealth = this;
			return Mathf.Clamp01(currHealth * invMaxHealth);
		}

		public float GetArmorRatio()
		{
			// An unset total defaults to 100 so the division below has a nonzero divisor.
			if (totalArmor == 0f)
			{
				totalArmor = 100f;
			}
			return Mathf.Clamp01(remainingArmor / totalArmor);
		}

		public bool IsAlive()
		{
			if (GetHealthRatio() > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		void CheckForAnyObjectToBreak(Vector3 collisionPointInWorld)
		{
			if(sparks)
			{
				sparks.Clear();
				sparks.Stop();
				sparks.transform.position = collisionPointInWorld;
				sparks.Play();
			}

			if (isArmorEnabled)
			{
				return; //No breaking of objects required in the armor mode
			}

			// Only one part breaks per hit. Parts already given a BoxCollider are skipped, and a
			// part must be within sqrt(5), about 2.24 units, of the contact point.
			for (int i = 0; i < destructableObjects.Length; i++)
			{
				if (destructableObjects[i])
				{
					if (destructableObjects[i].GetComponent<BoxCollider>() == false)
					{
						if (Vector3.SqrMagnitude(destructableObjects[i].transform.position - collisionPointInWorld) < 5)
						{
							destructableObjects[i].transform.SetParent(null);
							destructableObjects[i].gameObject.AddComponent<BoxCollider>();
							destructableObjects[i].gameObject.AddComponent<Rigidbody>();
							StartCoroutine(DestroyGameObject(destructableObjects[i].gameObject, 2));
							return;
						}
					}
				}
			}
		}

		IEnumerator DestroyGameObject(GameObject objectToBeDestroyed, float initialDelay)
		{
			yield return new WaitForSeconds(initialDelay);

			Destroy(objectToBeDestroyed);
		}


		public GameObject[] guards;
		bool isArmorEnabled = false;
		float remainingArmor;
		public bool isPlayer;
		float totalArmor;
		
		public void SetAIArmor(int l)
		
		{

            guards[0].transform.parent.gameObject.SetActive(true);

			// Guard levels build up: level 0 keeps guard 0 or 1, level 1 adds guard 2, level 2
			// adds 3 or 4, level 3 adds 5, and level 4 adds 6. Random.Range with ints excludes its
			// upper bound.
			switch (l)
			{
				case 0:
					int index1 = Random.Range(0, 2);
					for (int i = 0; i < guards.Length; i++)
					{
						if (i != index1)
						{
							guards[i].SetActive(false);
						}
					}
					break;

				case 1:
					int index2 = Random.Range(0, 2);
					int index3 = 2;
					for (int i = 0; i < guards.Length; i++)
					{
						if (i != index2 && i != index3)
						{
							guards[i].SetActive(false);
						}
					}
					break;

				case 2:
					int index4 = Random.Range(0, 2);
					int index5 = 2;
					int index6 = Random.Range(3, 5);
					for (int i = 0; i < guards.Length; i++)
					{
						if (i != index4 && i != index5 && i != index6)
						{
							guards[i].SetActive(false);
						}
					}
					break;

				case 3:
					int index7 = Random.Range(0, 2);
					int index8 = 2;
					int index9 = Random.Range(3, 5);
					int index10 = 5;
					for (int i = 0; i < guards.Length; i++)
					{
						if (i != index7 && i != index8 && i != index9 && i != index10)
						{
							guards[i].SetActive(false);
						}
					}
					break;

				case 4:
					int index11 = Random.Range(0, 2);
					int index12 = 2;
					int index13 = Random.Range(3, 5);
					int index14 = 5;
					int index15 = 6;
					for (int i = 0; i < guards.Length; i++)
					{
						if (i != index11 && i != index12 && i != index13 && i != index14 && i != index15)
						{
							guards[i].SetActive(false);
						}
					}
					break;
			}

			// Example: level 2 gives 30 armor against a total of 200, so the armor ratio starts at
			// 0.15.
			float armorAmount = 10 * (l + 1);
			if (armorAmount > 0)
			{
				GetComponent<CarDamage>().enabled = false; //stop bullet damaging
				isArmorEnabled = true;
				remainingArmor = armorAmount;

				totalArmor = 200;
				if(armorAmount>totalArmor)
				{
					totalArmor = armorAmount;
				}
			}
		}
		public void CheckForAnyArmor()
		{
			healthCanvas.gameObject.SetActive(false);
			guards[0].transform.parent.gameObject.SetActive(true);
			int currVehicleIndex = UserPrefs.currentVehicle-1;

			float ArmorPlate = 0;

			for (int i = 0; i < guards.Length; i++)
			{
				// Upgrade flags are stored seven per vehicle, at (vehicle index * 7 + guard
				// index).
				if(UserPrefs.unlockedCarUpgrades[currVehicleIndex*7+i])
				{
					guards[i].SetActive(true);
					// Guard i adds 20 * (i + 1): guards 0 and 2 give 20 + 60 = 80. All seven give
					// 560, which then becomes the total.
					ArmorPlate = ArmorPlate + 20 * (i + 1);
					// Each unlocked guard flag is cleared and saved, so an unlock is used for one
					// match.
					UserPrefs.unlockedCarUpgrades[currVehicleIndex * 7 + i] = false;
				}
				else
				{
					guards[i].SetActive(false);
				}

			}
			if (ArmorPlate > 0)
			{

				GetComponent<CarDamage>().enabled = false; //stop bullet damaging
				isArmorEnabled = true;
				remainingArmor = ArmorPlate;
				totalArmor = 200;

				if(ArmorPlate>totalArmor)
				{
					totalArmor = ArmorPlate;
				}
			}

			UserPrefs.Save();
		}

		void RemoveAnyArmorAttached()
		{
			for (int i = 0; i < guards.Length; i++)
			{
				if(guards[i].activeInHierarchy)
				{
					guards[i].transform.SetParent(null);
					guards[i].gameObject.AddComponent<Rigidbody>();
					StartCoroutine(DestroyGameObject(guards[i].gameObject, 0.1f));
				}
			}
		}

		public void CheckForAnyVehicleUpgrades()
		{
			VehicleControl theVehicle = GetComponent<VehicleControl>();
			
			// Stored level 2, 3 or 4 adds 25, 50 or 100 engine power; other levels leave it
			// unchanged.
			if((VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].engineCurrentUpgradeLevel-1) == 1)
			{
				theVehicle.carSetting.carPower = theVehicle.carSetting.carPower + 25;
			}else if((VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].engineCurrentUpgradeLevel - 1) == 2)
			{
				theVehicle.carSetting.carPower = theVehicle.carSetting.carPower + 50;
			}
			else if((VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].engineCurrentUpgradeLevel - 1) == 3)
			{
				theVehicle.carSetting.carPower = theVehicle.carSetting.carPower + 100;
			}

			if(( VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].brakeCurrentUpgradeLevel - 1) == 1)
			{
				// The brake upgrade level multiplies doDamageFactor by 1.2, 1.5 or 2.
				doDamageFactor = 1.2f * doDamageFactor;
			}else if (( VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].brakeCurrentUpgradeLevel - 1) == 2)
			{
				doDamageFactor = 1.5f * doDamageFactor;
			}
			else if (( VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].brakeCurrentUpgradeLevel - 1) == 3)
			{
				doDamageFactor = 2f * doDamageFactor;
			}

			if ((VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].handlingCurrentUpgradeLevel - 1) == 1)
			{
				// The handling upgrade level adds 3000, 5000 or 7000 brake power.
				theVehicle.carSetting.brakePower = theVehicle.carSetting.brakePower + 3000;
			}
			else if ((VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].handlingCurrentUpgradeLevel - 1) == 2)
			{
				theVehicle.carSetting.brakePower = theVehicle.carSetting.brakePower + 5000;
			}
			else if ((VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].handlingCurrentUpgradeLevel - 1) == 3)
			{
				theVehicle.carSetting.brakePower = theVehicle.carSetting.brakePower + 7000;
			}
		}
	}
}
