/*
 * Acts as the scene hub reached through a static instance. Awake collects the car, person and
 * progression components it requires, and other code calls into them through this class. The
 * level-end methods hide the map, HUD and touch controls, report the new state to GameManager and
 * freeze the live cars. Revival unfreezes the cars and respawns the player. levelPlaying guards
 * most end paths against running twice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace CarDerby2017
{
	[RequireComponent(typeof(CarAccounts))]
	[RequireComponent(typeof(PersonAccounts))]
	[RequireComponent(typeof(ProgressionManager))]

	public class ManagerOperations : MonoBehaviour
	{
		public static ManagerOperations instance;
		[HideInInspector]
		public CarWaypoints carWaypoints;

		public bool spawningOutsideMainArena;		//If the spawning areas are outsideMainArena arena
		public float spawningArenaMaxX;				//The max value of X the spawning enviro will reach
		public SpawningArea spawningArea;			//The part of the map where people will spawn

		public bool isLevelComplete;
		public bool isDemoScene;
		public bool playerInTrigger;

		public GameObject HUD, CNCControls, Map;
		public SceneType sceneType;
		[HideInInspector]
		public CarAccounts carAccounts;
		[HideInInspector]
		public PersonAccounts personAccounts;
		[HideInInspector]
		public ProgressionManager progressionManager;

		public GameObject dieCameraPrefab; //assign in inspector
		public Transform FakeTarget;
		[HideInInspector]
		public bool playerTookDamage;

		public bool gamePaused = true;
		private string tag = "GetHit";
		public bool levelPlaying = true;
		void Awake()
		{
			carAccounts = GetComponent<CarAccounts>();
			personAccounts = GetComponent<PersonAccounts>();
			progressionManager = GetComponent<ProgressionManager>();
			// Awake overrides the field's initial true, so gamePaused starts false.
			gamePaused = false;
		}

		public void UpdateEnemyCarsAI()
		{
			carAccounts.UpdateEnemyCarsAI();
		}

		public CarStatus RequestCarAccountsForClosestFreeCar(Vector3 fromWorldPoint)
		{
			return carAccounts.RequestClosestFreeCar(fromWorldPoint);
		}

		public CarStatus RequestCarAccountsForCarWithMaxHealth(Vector3 fromWorldPoint)
		{
			return carAccounts.RequestCarWithMaxHealth(fromWorldPoint);
		}

		private void OnEnable()
		{
			// Re-enabling the registered instance itself is accepted; any other instance logs an
			// error.
			if (instance == null || instance == this)
				instance = this;
			else
				Debug.LogError("Unexpected: reference to " + GetType().Name + " already exists.");
		}

		private void OnDisable()
		{
			if (instance == this)
				instance = null;
			else
				Debug.LogError("Unexpected: reference to " + GetType().Name + " is not 'this'.");
		}

		public void SwitchInputMethod(bool isHud)
		{
			HUD.GetComponent<HUDMenuEventListner>().ToggleSwitchableObjects(isHud);
			CNCControls.SetActive(!isHud);
		}

		/// <summary>
		/// Unlike LevelComplete, this skips the levelPlaying guard and does not set
		/// isLevelComplete.
		/// </summary>
		public void LevelCompleteReal()
		{
			if (instance.isDemoScene)
				return;
			Map.SetActive(false);
			HUD.SetActive(false);
			CNCControls.SetActive(false);

			GameManager.Instance.ChangeState(GameManager.SoundState.LEVELSUCCESSSOUND, GameManager.GameState.LEVELCOMPLETE);
			levelPlaying = false;
			SeizeGame();
		}

		public void LevelComplete()
		{
			if (!levelPlaying || instance.isDemoScene)
				return;
			isLevelComplete = true;
			levelPlaying = false;
			SeizeGame();
			Map.SetActive(false);
			HUD.SetActive(false);
			CNCControls.SetActive(false);

			GameManager.Instance.ChangeState(GameManager.SoundState.LEVELSUCCESSSOUND, GameManager.GameState.LEVELCOMPLETE);
		}

		/// <summary>
		/// This skips the levelPlaying guard and leaves levelPlaying unchanged.
		/// </summary>
		public void LevelFailReal()
		{
			if (instance.isDemoScene)
				return;
			Map.SetActive(false);
			HUD.SetActive(false);
			CNCControls.SetActive(false);

			GameManager.Instance.ChangeState(GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.CRASHED);
			SeizeGame();
		}

		/// <summary>
		/// The levelPlaying guard is the only check here; the demo-scene check used by the other
		/// end paths is absent.
		/// </summary>
		public void LevelFail()
		{
			if (!levelPlaying)
				return;
			levelPlaying = false;
			Map.SetActive(false);
			HUD.SetActive(false);
			CNCControls.SetActive(false);

			GameManager.Instance.ChangeState(GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.CRASHED);
			SeizeGame();
		}

		public void LevelFailUpgradeVehicle()
		{
			if (!levelPlaying || instance.isDemoScene)
				return;
			Map.SetActive(false);
			HUD.SetActive(false);
			CNCControls.SetActive(false);

			GameManager.Instance.ChangeState(GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.LEVELFAILUPGRADEVEHICLE);
			levelPlaying = false;
			SeizeGame();
		}

		/// <summary>
		/// Reverses a level end: it restores play, the map and the HUD, unfreezes the cars and
		/// respawns the player's car. After 1 second it revives the person and checks again for
		/// game over.
		/// </summary>
		public void VideoAdWatchedRevivePlayer()
		{
			levelPlaying = true;
			Map.SetActive(true);
			HUD.SetActive(true);
			SubMenusManager.Instance.EnableHud();
			DeSeizeGame();
			carAccounts.RespawnPlayerCar();
			Invoke("DelayedRevivePerson", 1);
		}

		/// <summary>
		/// Only respawns the car and schedules the person revival; it does not unfreeze the other
		/// cars or restore the HUD.
		/// </summary>
		public void ReviveCarNew()
		{
			carAccounts.RespawnPlayerCar();
			Invoke("DelayedRevivePerson", 1);
		}

		private IEnumerator DelayRespawn()
		{
			yield return new WaitForSeconds(2);
			carAccounts.RespawnPlayerCar();
		}

		private void DelayedRevivePerson()
		{
			personAccounts.RevivePlayer();
			personAccounts.CheckIfGameOver();
			SubMenusManager.Instance.EnableHud();
		}

		/// <summary>
		/// Only live cars are made kinematic, which stops their physics; dead cars are left alone.
		/// </summary>
		private void SeizeGame()
		{
			for (int i = 0; i < carAccounts.cars.Length; i++)
			{
				if (carAccounts.cars[i].IsAlive())
					carAccounts.cars[i].carController.GetComponent<Rigidbody>().isKinematic = true;
			}
		}

		private void DeSeizeGame()
		{
			for (int i = 0; i < carAccounts.cars.Length; i++)
			{
				if (carAccounts.cars[i].IsAlive())
					carAccounts.cars[i].carController.GetComponent<Rigidbody>().isKinematic = false;
			}
		}
		public void InstantiateDieCamera()
		{
			if (dieCameraPrefab)
			{
				// The camera appears at the manager's own position and is destroyed after 2
				// seconds.
				GameObject obj = Instantiate(dieCameraPrefab, transform.position, Quaternion.identity);
				obj.SetActive(true);
				Destroy(obj, 2);
			}
		}
	}
}
