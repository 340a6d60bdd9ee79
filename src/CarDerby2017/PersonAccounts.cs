/*
 * Spawns and tracks the player character and the enemy persons in a round, and turns deaths into
 * respawns, level failure or level completion. Awake reads the chosen hero type and resolves the
 * player prefab; StartSpawningPersons then runs a coroutine that spawns the player first and the
 * enemies one at a time, assigning each a layer, an attack mask and a PersonStatus record.
 * RespawnPerson and DeclareDead are the two death paths. Both share the enemies array, whose slot
 * index equals each enemy's personID, and the player field, which later calls read for camera
 * targeting and win/lose checks. SpawnNewPerson is the single place prefabs are instantiated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CarDerby2017 {
	public class PersonAccounts : MonoBehaviour {
		public GameObject playerPrefab;
		/// <summary>
		/// Enemy prefabs chosen at random by SpawnNewPerson; the index matching the hero type is
		/// excluded.
		/// </summary>
		public GameObject[] enemyPrefab;

		public PersonController player;
		/// <summary>
		/// Slot i holds the status of the enemy with personID i, so a respawned enemy replaces its
		/// own slot.
		/// </summary>
		public PersonStatus[] enemies;

		public PlayerType playerType;

		public GameObject[] players;

		/// <summary>
		/// Index 0 is the player's first spawn point and the revive point; enemies use index i
		/// modulo the length.
		/// </summary>
		public Transform[] personSpawningTransforms;

		/// <summary>
		/// Filled from the progression manager at the start of SpawnAllPersons and decremented by
		/// CanRespawnPlayer.
		/// </summary>
		int remainingRespawns;

		void Awake(){
			playerType = UserPrefs.playerType;
			SetPlayer ();
		}

		public void StartSpawningPersons(){
			StartCoroutine ("SpawnAllPersons");
		}

		public void SetPlayer(){
			switch (playerType) {
	        case PlayerType.CATMAN:
		        // Maps the hero type to a fixed slot in players, 0 to 3. Any other value leaves
		        // playerPrefab as it was.
		        playerPrefab = players [0];
		        break;
	        case PlayerType.SKULLHERO:
		        playerPrefab = players [1];
		        break;
	        case PlayerType.PANTHER:
		        playerPrefab = players [2];
		        break;
	        case PlayerType.SUPERHERO:
		        playerPrefab = players [3];
		        break;
			}
			// This reads the component on the prefab, not on a scene instance, so until a spawn
			// replaces it, player points at the asset.
			player = playerPrefab.GetComponent<PersonController> ();
		}

		public void RevivePlayer(){
			if (player) {
				Destroy (player.gameObject);
			}
			// Revive always uses spawn point 0, while RespawnPlayer picks a random point.
			player = SpawnNewPerson (personSpawningTransforms[0], true);
			player.isPlayer = true;
			player.personStatus = new PersonStatus (0, player);
			if(CameraObject.instance){CameraObject.instance.InitPlayer ();}
			Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.FollowPerson, player.transform);
		}

		/// <summary>
		/// Index 0 of the loop is the player and indices 1..n are enemies stored at n-1, so the
		/// inclusive bound spawns n enemies plus one player. Each pass waits 2 s, or 4 s outside
		/// the main arena; with 3 enemies that is 8 s or 16 s in total.
		/// </summary>
		public IEnumerator SpawnAllPersons(){
			remainingRespawns = ManagerOperations.instance.progressionManager.GetNoOfPlayerRespawns ();
			int playerSpawnPoint = 0;
			int numberOfEnemies = ManagerOperations.instance.progressionManager.GetNumOfEnemies();
			enemies = new PersonStatus[numberOfEnemies];

			Debug.Log("current Level: "+ UserPrefs.currentLevel + " with " + numberOfEnemies);

			for (int i = 0; i <= numberOfEnemies; i++) {

                PersonController tempPersonController;
                if (i == 0) {
                    tempPersonController = SpawnNewPerson(personSpawningTransforms[(playerSpawnPoint + i) % personSpawningTransforms.Length], true);
                    // In the demo scene the first person is set up exactly like an enemy but is
                    // still stored in player, so camera and game-over checks follow it.
                    if (ManagerOperations.instance.isDemoScene) {
                        tempPersonController.isPlayer = false;
                        tempPersonController.transform.gameObject.layer = LayerMask.NameToLayer("Enemy");
                        tempPersonController.GetComponent<SpecialPowersHandler>().AttackMask = LayerMask.GetMask("Player", "Vehicles");
                        tempPersonController.personStatus = new PersonStatus(0, tempPersonController);
                        tempPersonController.InitializeHealth();
                    }
                    else {
                        tempPersonController.isPlayer = true;
                        tempPersonController.transform.gameObject.layer = LayerMask.NameToLayer("Player");
                        tempPersonController.GetComponent<SpecialPowersHandler>().AttackMask = LayerMask.GetMask("Enemy", "Vehicles");
                        tempPersonController.personStatus = new PersonStatus(0, tempPersonController);
                        // Level 2 is excluded from the round-view intro and follows the player
                        // directly.
                        if (ManagerOperations.instance.spawningOutsideMainArena && UserPrefs.currentLevel != 2) {
                            Camera.main.GetComponent<CameraController>().ChangeCameraType(CameraType.GivingRoundView, ManagerOperations.instance.carWaypoints.GetFirstWaypoint());
                        }
                        else {
                            Camera.main.GetComponent<CameraController>().ChangeCameraType(CameraType.FollowPerson, tempPersonController.transform);
                        }
                        tempPersonController.InitializeHealth();
                    }
                    
                    player = tempPersonController;
                    // Waits one frame after the player is spawned before CameraObject is told
                    // about the new player.
                    yield return null;
                    if (CameraObject.instance) { CameraObject.instance.InitPlayer(); }
				}
                else {
                    tempPersonController = SpawnNewPerson(personSpawningTransforms[(playerSpawnPoint + i) % personSpawningTransforms.Length], false);
                    tempPersonController.isPlayer = false;
                    tempPersonController.transform.gameObject.layer = LayerMask.NameToLayer("Enemy");
                    tempPersonController.GetComponent<SpecialPowersHandler>().AttackMask = LayerMask.GetMask("Player", "Vehicles");
                    enemies[i - 1] = new PersonStatus(i - 1, tempPersonController);
                    tempPersonController.personStatus = enemies[i-1];
                    tempPersonController.InitializeHealth();
                }
				if(CameraObject.instance){CameraObject.instance.Init ();}
				if(CameraObject.instance){CameraObject.instance.InitPlayer ();}
                // Enables the SIT button
                if(UserPrefs.currentLevel != 1) { ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().SitButtonRoot.SetActive(true); }

                if (ManagerOperations.instance.spawningOutsideMainArena)
		            yield return new WaitForSeconds (2);
		        yield return new WaitForSeconds(2);
	        }
	        // After all spawns, a player still on foot outside the arena is put into the nearest
	        // car, except on level 2, and the spawning area is switched on.
	        if (ManagerOperations.instance.spawningOutsideMainArena) {
                if (player.personMode == PersonMode.FreeWalk && UserPrefs.currentLevel != 2) {
	                player.CheckForNearestCarAndEnterit ();
					Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.FollowPerson, player.transform);
				}
				ManagerOperations.instance.spawningArea.gameObject.SetActive (true);
	            ManagerOperations.instance.spawningArea.enabled = true;
	        }
	        if(CameraObject.instance){CameraObject.instance.Init ();}
		}

		public void RespawnPerson(PersonController personControllerScript){
			// Plays the attached AudioSource for every death handled here, player or enemy.
			GetComponent<AudioSource> ().Play ();
			if (personControllerScript.isPlayer) {
				Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.GivingRoundView, personControllerScript.transform);
				if (CanRespawnPlayer ()) {
					StartCoroutine (RespawnPlayer ());
				}
                else
                {
					// With no respawns left, level failure is invoked after a 1 s delay.
					ManagerOperations.instance.Invoke ("LevelFail", 1f);
				}
			} else {
				for(int i = 0; i < enemies.Length; i++) {
					if (enemies[i]!=null && enemies[i].IsThisPerson (personControllerScript)) {
                        // A replacement enemy goes to a random spawn point. It takes the same slot
                        // and personID as the one it replaces.
                        int spawnPoint = UnityEngine.Random.Range(0, personSpawningTransforms.Length);
                         PersonController newEnemy = SpawnNewPerson (personSpawningTransforms[spawnPoint], false);
                        newEnemy.isPlayer = false;
                        newEnemy.transform.gameObject.layer = LayerMask.NameToLayer("Enemy");
                        newEnemy.GetComponent<SpecialPowersHandler>().AttackMask = LayerMask.GetMask("Player", "Vehicles");
                        enemies[i] = new PersonStatus (i, newEnemy);
                        newEnemy.personStatus = enemies[i];
                        newEnemy.InitializeHealth();
                    }
				}
			}
			CameraObject.instance.Init ();
		}

		/// <summary>
		/// Consumes one respawn per successful call. With remainingRespawns = 2 the first two calls
		/// return true and the third returns false.
		/// </summary>
		bool CanRespawnPlayer(){
			if (remainingRespawns > 0) {
				remainingRespawns -= 1;
				return true;
			} else
				return false;
		}

		IEnumerator RespawnPlayer(){
			// Short delay before the new player is instantiated.
			yield return new WaitForSeconds (0.1f);
			int playerSpawnPoint = UnityEngine.Random.Range (0, personSpawningTransforms.Length);
			PersonController newPlayer = SpawnNewPerson (personSpawningTransforms[playerSpawnPoint], true);
			// The new instance starts with its ragdoll hidden and its normal mesh shown.
			newPlayer.Ragdoll.SetActive (false);
            newPlayer.personMesh.gameObject.SetActive (true);
			// In the demo scene the respawned person is only flagged as non-player. Layer, mask
			// and PersonStatus are left as the prefab has them.
			if (ManagerOperations.instance.isDemoScene) {
				newPlayer.isPlayer = false;
			} else {
				newPlayer.isPlayer = true;
				newPlayer.transform.gameObject.layer = LayerMask.NameToLayer("Player");
				newPlayer.GetComponent<SpecialPowersHandler>().AttackMask = LayerMask.GetMask("Enemy", "Vehicles");
				newPlayer.personStatus = new PersonStatus (0, newPlayer);
				Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.FollowPerson, newPlayer.transform);
			}
			newPlayer.InitializeHealth ();
			player = newPlayer;
			if(CameraObject.instance){CameraObject.instance.InitPlayer ();}
			Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.FollowPerson, player.transform);
		}

		/// <summary>
		/// Destroys the person through its DeathHelper, then marks any matching enemy slot dead. It
		/// also checks whether that leaves no enemy active, and treats the player's death as a
		/// level failure after 2 s.
		/// </summary>
		public void DeclareDead(PersonController personControllerScript){
			if (personControllerScript == null) {
				return;
			}
			
			personControllerScript.gameObject.GetComponent<DeathHelper> ().DestroyPerson ();
			for(int i = 0; i < enemies.Length; i++) {
				// An entry that throws, such as a null slot, is passed over by the empty catch and
				// the loop continues.
				try {
					if (enemies[i].IsThisPerson (personControllerScript)) {
						enemies[i].DeclareDead ();
                        CheckAnyEnemyAlive();
					}
				} catch {

				}
			}
			if (player == personControllerScript) {
				Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.GivingRoundView, player.transform);
				Destroy (player, 2);
                ManagerOperations.instance.Invoke("LevelFail", 2f);
			}
		}

		/// <summary>
		/// Returns as soon as any enemy is alive and not in FreeWalk mode. Enemies in FreeWalk
		/// therefore do not hold back completion, which is invoked after 1 s.
		/// </summary>
		void CheckAnyEnemyAlive()
        {
			for (int i = 0; i < enemies.Length; i++) {
				if (enemies[i].IsAlive () && enemies [i].personController.personMode != PersonMode.FreeWalk) {
					return;
				}
			}
			if (player) {
				Camera.main.GetComponent<CameraController> ().ChangeCameraType (CameraType.GivingRoundView, player.transform);
			}
			ManagerOperations.instance.Invoke ("LevelComplete", 1f);
		}

		/// <summary>
		/// Completion and failure are checked independently, so both invokes can be scheduled in
		/// the same call.
		/// </summary>
		public void CheckIfGameOver(){
			CheckAnyEnemyAlive ();
			if (!player) {
				ManagerOperations.instance.Invoke ("LevelFail", 1f);
			} 
		}

		PersonController SpawnNewPerson(Transform spawnTransform, bool isPlayer){
            // Read here so the enemy draw can exclude the prefab index equal to this value's hash
            // code.
            PlayerType heroType = UserPrefs.playerType;
			GameObject newPerson;
            if (isPlayer)
            {
                // Re-resolves playerPrefab from the current player type before each player spawn.
                SetPlayer();
                
                newPerson = Instantiate(playerPrefab);

                newPerson.tag = "Player";
            }
            else
            {
                int enemyType;
                // Redraws until the index differs from the hero type's hash code.
                do
                {
                    enemyType = UnityEngine.Random.Range(0, enemyPrefab.Length);
                } while (enemyType == heroType.GetHashCode());

                newPerson = Instantiate(enemyPrefab[enemyType]);
                newPerson.tag = "Enemy";
            }
			// Position and rotation are copied from the spawn transform after instantiation.
			newPerson.transform.position = spawnTransform.position;
			newPerson.transform.rotation = spawnTransform.rotation;
			return newPerson.GetComponent < PersonController>();
		}
	}

	/// <summary>
	/// One record per spawned person. It pairs an ID with the controller and a liveness flag that
	/// only ever goes from true to false.
	/// </summary>
	[Serializable]
	public class PersonStatus{

		public int personID;
		public PersonController personController{ get; private set; }
		public bool isPlayer;
		public bool IsInCar;

		private bool isAlive = true;

		public PersonStatus(int personIDinAllPersons, PersonController personControllerScript){
			personID = personIDinAllPersons;
			personController = personControllerScript;
			isAlive = true;
		}

		public bool IsAlive(){
			// Unity's overloaded bool conversion makes a destroyed controller read as false. Once
			// that happens, isAlive is latched false even if the flag was still true.
			if (personController && isAlive) {
				return true;
			}
			else
			{
				isAlive = false;
				return false;
			}
		}

		public void DeclareDead(){
			isAlive = false;
			// Passes the person's GameObject to CommonMethods with a delay argument of 2.
			CommonMethods.instance.DestroyGameObjecUsingCoroutine (personController.gameObject, 2);
		}

		/// <summary>
		/// Compares by reference against the stored controller.
		/// </summary>
		public bool IsThisPerson(PersonController personControllerScript){
			if (personController == personControllerScript) {
				return true;
			} else
				return false;
		}

		/// <summary>
		/// Matches on the person's Transform, for callers that only hold a transform.
		/// </summary>
		public bool IsThisPerson(Transform personTransform){
			if (personTransform == personController.transform) {
				return true;
			} else
				return false;
		}

		public float GetSquareDistance(Transform fromWorldTransform){
			return GetSquareDistance (fromWorldTransform.position);
		}
		/// <summary>
		/// Squared distance avoids the square root, so it suits comparisons. For example, a person
		/// 3 units away gives 9.
		/// </summary>
		public float GetSquareDistance(Vector3 fromWorldPoint){
			return Vector3.SqrMagnitude(fromWorldPoint - personController.transform.position);
		}

		public float GetDistance(Transform fromWorldTransform){
			return GetDistance (fromWorldTransform.position);
		}
		/// <summary>
		/// True Euclidean distance from the given point to the person's current position.
		/// </summary>
		public float GetDistance(Vector3 fromWorldPoint){
			return Vector3.Distance(fromWorldPoint, personController.transform.position);
		}
	}
}
