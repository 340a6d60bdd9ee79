/*
 * Spawns and tracks every car in the cars array and answers lookups on it. On Start it sizes the
 * array from the progression manager and puts the player's chosen car in slot 0. The other slots
 * get reskinned enemy prefabs whose variety and armor grow with the level; a demo scene fills
 * every slot with random reskinned cars instead. Later calls reposition or respawn the player car,
 * assign AI targets in groups of three, handle car deaths, and pick free cars by distance or
 * health. A CarStatus entry stays in the array after its car is destroyed and is skipped through
 * IsAlive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CarDerby2017
{
    public class CarAccounts : MonoBehaviour
    {
        [HideInInspector]
        public ManagerOperations managerOperations;

        public GameObject[] carPrefabs;
        public GameObject[] carPrefabsReskinned;
        public GameObject fireComplex;

        public Transform[] carSpawningTransforms;
        public Transform repositionPoint;

        public CarStatus[] cars;

        /// <summary>
        /// Chance that GetRandomTarget picks another AI car: one minus the player-attack
        /// probability, so 0.3 to attack the player gives 0.7 here.
        /// </summary>
        private float probabilityToAssignEnemy;


        void Awake()
        {
            managerOperations = GetComponent<ManagerOperations>();
            probabilityToAssignEnemy = 1 - GetComponent<ProgressionManager>().GetAttackPlayerProbability();
        }


        void Start()
        {
            SpawnAllCars();
        }

        /// <summary>
        /// Acts only on the first alive car driven by the player. It lands on repositionPoint if
        /// one is set, otherwise 5 units above its own spawn slot. It then stays frozen for one
        /// second: kinematic so physics cannot fling it, and VehicleControl off so input cannot
        /// move it.
        /// </summary>
        public void RepositionPlayerCar()
        {
            for (int i = 0; i < cars.Length; i++)
            {
                if (cars[i].IsAlive() && cars[i].occupied && (cars[i].occupyingPersonStatus.isPlayer))
                {

                    if (repositionPoint)
                    {
                        cars[i].carController.transform.rotation = repositionPoint.transform.rotation;
                        cars[i].carController.transform.position = repositionPoint.transform.position;
                    }
                    else
                    {
                        cars[i].carController.transform.rotation = carSpawningTransforms[i].transform.rotation;
                        cars[i].carController.transform.position = carSpawningTransforms[i].transform.position + new Vector3(0, 5, 0);
                    }

                    cars[i].carController.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                    cars[i].carController.gameObject.GetComponent<VehicleControl>().enabled = false;
                    StartCoroutine(RepositionCarHandling(i));

                    return;
                }
            }
        }

        /// <summary>
        /// Undoes the freeze from RepositionPlayerCar one second after it started.
        /// </summary>
        IEnumerator RepositionCarHandling(int i)
        {
            yield return new WaitForSeconds(1);
            cars[i].carController.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            cars[i].carController.gameObject.GetComponent<VehicleControl>().enabled = true;
        }


        // -1  from the upgrade index
        public void RespawnPlayerCar()
        {
            // Only the player's slot, 0, is refilled with a new player car at spawn 0 when it is
            // dead.
            for (int i = 0; i < cars.Length; i++)
            {
                if (i == 0 && !cars[i].IsAlive())
                {
                    // The new entry starts unoccupied, and unlike the first spawn it runs no
                    // upgrade or armor check.
                    cars[i] = new CarStatus(i, SpawnNewCar(carSpawningTransforms[0], UserPrefs.currentVehicle - 1, true));
                }
            }
        }


        /// <summary>
        /// Moves the single shared effect to the given point and shows it for one second.
        /// </summary>
        public void EnableFireComplex(Vector3 newPosition)
        {
            if (fireComplex)
            {
                fireComplex.transform.position = newPosition;
                fireComplex.SetActive(true);
                Invoke("DisableFireComplex", 1);
            }
        }

        void DisableFireComplex()
        {
            fireComplex.SetActive(false);
        }



        void SpawnAllCars()
        {
            // carSpawningTransforms needs at least this many entries, one per slot.
            cars = new CarStatus[ManagerOperations.instance.progressionManager.GetTotalNumOfCars()];
            int typeOfCars = MaxTypeOfCarsForEnemies();


            // Enemy prefab index. It starts at the highest allowed type and steps down with
            // wraparound; for example, typeOfCars 3 gives 2, 1, 0, 2, 1 for slots 1 to 5.
            int valAroundPlayersCar = typeOfCars - 1;

            for (int i = 0; i < cars.Length; i++)
            {
                if (managerOperations.isDemoScene)
                {
                    // Demo: every slot, slot 0 included, takes a random reskinned prefab whose
                    // index is below the car count.
                    cars[i] = new CarStatus(i, SpawnNewCar(carSpawningTransforms[i], UnityEngine.Random.Range(0, cars.Length), false));
                }
                else if (i < 1)
                {
                    // Slot 0 takes the player's car from carPrefabs at currentVehicle - 1, and its
                    // upgrades are applied right after spawning.
                    cars[i] = new CarStatus(i, SpawnNewCar(carSpawningTransforms[i], UserPrefs.currentVehicle - 1, true));

                    cars[i].carHealth.CheckForAnyVehicleUpgrades();
                }
                else
                {
                    // When the next enemy index equals currentVehicle, it is redrawn from the
                    // first half of the reskinned prefabs until it differs.
                    if (valAroundPlayersCar == UserPrefs.currentVehicle)
                    {
                        do
                        {
                            valAroundPlayersCar = UnityEngine.Random.Range(0, (carPrefabsReskinned.Length / 2));
                        } while (valAroundPlayersCar == UserPrefs.currentVehicle);
                    }
                    cars[i] = new CarStatus(i, SpawnNewCar(carSpawningTransforms[i], valAroundPlayersCar, false));

                    // C# % keeps the sign, so 0 - 1 gives -1 here; the check below wraps it back
                    // to typeOfCars - 1.
                    valAroundPlayersCar = (valAroundPlayersCar - 1) % typeOfCars;
                    if (valAroundPlayersCar < 0)
                    {
                        valAroundPlayersCar = typeOfCars - 1;
                    }
                }
            }


            if (!managerOperations.isDemoScene)
            {
                // Armor for the player car is checked once, after every car has been spawned.
                cars[0].carHealth.CheckForAnyArmor();
            }

        }





        /// <summary>
        /// Player cars come from carPrefabs and are flagged as player cars; others come from
        /// carPrefabsReskinned and get armor by level. Both are placed on the spawn transform,
        /// tagged Car and put on the Vehicles layer. The prefab must carry a CarController for the
        /// return value.
        /// </summary>
        CarController SpawnNewCar(Transform spawnTransform, int carIndexInPrefabs, bool isPlayersCar)
        {
            GameObject tempCar;
            if (isPlayersCar)
            {
                tempCar = Instantiate(carPrefabs[carIndexInPrefabs]);
                tempCar.GetComponent<CarController>().isPlayerCar = true;
            }
            else
            {
                tempCar = Instantiate(carPrefabsReskinned[carIndexInPrefabs]);
                handleAiAddOn(tempCar);
            }

            tempCar.transform.position = spawnTransform.position;
            tempCar.transform.rotation = spawnTransform.rotation;
            tempCar.tag = "Car";
            tempCar.layer = LayerMask.NameToLayer("Vehicles");
            return tempCar.GetComponent<CarController>();
        }



        /// <summary>
        /// Armor tier by level: up to 3 gives 0, 4 and 5 give 1, 6 to 9 give 2, 10 to 14 give 3,
        /// and 15 or more give 4.
        /// </summary>
        void handleAiAddOn(GameObject car)
        {
            CarHealth carHealth = car.GetComponent<CarHealth>();
            if (UserPrefs.currentLevel <= 3)
            {
                carHealth.SetAIArmor(0);
            }
            else if (UserPrefs.currentLevel < 6)
            {
                carHealth.SetAIArmor(1);
            }
            else if (UserPrefs.currentLevel < 10)
            {
                carHealth.SetAIArmor(2);
            }
            else if (UserPrefs.currentLevel < 15)
            {
                carHealth.SetAIArmor(3);
            }
            else
            {
                carHealth.SetAIArmor(4);
            }
        }


        /// <summary>
        /// Number of enemy car types allowed grows by one every two levels: 1 at levels 0 and 1, up
        /// to 8 at levels 14 and 15. From level 16, and in demo scenes, it is the whole carPrefabs
        /// count.
        /// </summary>
        int MaxTypeOfCarsForEnemies()
        {
            if (managerOperations.isDemoScene)
            {
                return carPrefabs.Length;
            }
            if (UserPrefs.currentLevel < 2)
            {
                return 1;
            }
            if (UserPrefs.currentLevel < 4)
            {
                return 2;
            }
            if (UserPrefs.currentLevel < 6)
            {
                return 3;
            }
            if (UserPrefs.currentLevel < 8)
            {
                return 4;
            }
            if (UserPrefs.currentLevel < 10)
            {
                return 5;
            }
            if (UserPrefs.currentLevel < 12)
            {
                return 6;
            }
            if (UserPrefs.currentLevel < 14)
            {
                return 7;
            }
            if (UserPrefs.currentLevel < 16)
            {
                return 8;
            }
            return carPrefabs.Length;
        }

        /// <summary>
        /// Walks the alive AI-driven cars in array order, in groups of three. The first attacks the
        /// player, the second roams freely and becomes the target, and the third attacks that
        /// second car. Example: AI cars in slots 1 to 6 send 1 and 4 at the player, leave 2 and 5
        /// roaming, and send 3 at 2 and 6 at 5.
        /// </summary>
        public void UpdateEnemyCarsAI()
        {
            int cnt = 0;
            // Initial value only. A third car in a group always comes after a second one, so t is
            // a car by the time it is used.
            Transform t = transform;
            

            for (int i = 0; i < cars.Length; i++)
            {
                if (cars[i].IsAlive() && cars[i].occupied && (cars[i].occupyingPersonStatus.isPlayer == false))
                {
                    cnt = cnt % 3;
                    if (cnt == 0)
                    {
                        // With no player, the first car of a group keeps its current mode, but the
                        // count still advances.
                        if (managerOperations.personAccounts.player)
                        {
                            cars[i].carController.AssignTarget(managerOperations.personAccounts.player.transform);
                            cars[i].carController.ChangeMode(CarAIMode.AttackMode);
                        }
                    }
                    else if (cnt == 1)
                    {
                        t = cars[i].carController.transform;
                        cars[i].carController.ChangeMode(CarAIMode.FreePlayMode);
                    }
                    else
                    {
                        cars[i].carController.AssignTarget(t);
                        cars[i].carController.ChangeMode(CarAIMode.AttackMode);
                    }
                    cnt++;
                }
            }
        }

        /// <summary>
        /// In early play (level below 6 and episode below 2), the player's car is put back on the
        /// track instead of dying, and nothing else happens.
        /// </summary>
        public void DeclareDead(CarController carControllerScript)
        {
            for (int i = 0; i < cars.Length; i++)
            {
                if (cars[i].IsThisCar(carControllerScript) && cars[i].occupied && (cars[i].occupyingPersonStatus.isPlayer) && UserPrefs.currentLevel < 6 && UserPrefs.currentEpisode < 2 && cars[i].occupyingPersonStatus.isPlayer)
                {
                    RepositionPlayerCar();
                    return;
                }
            }


            // Otherwise the matching entry is wrecked and destroyed through CarStatus.DeclareDead,
            // and any occupant is reported dead to the person accounts.
            for (int i = 0; i < cars.Length; i++)
            {
                if (cars[i].IsThisCar(carControllerScript))
                {
                    cars[i].DeclareDead();
                    if (cars[i].occupied)
                    {
                        managerOperations.personAccounts.DeclareDead(cars[i].occupyingPersonStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys the GameObject but keeps the entry; IsAlive then returns false, because the
        /// controller reference compares as null.
        /// </summary>
        public void DestroyVehicle(CarController carControllerScript)
        {
            for (int i = 0; i < cars.Length; i++)
            {
                if (cars[i].IsThisCar(carControllerScript))
                {
                    Destroy(cars[i].carController.gameObject);
                }
            }
        }




        /// <summary>
        /// With probabilityToAssignEnemy chance, returns the first alive AI-driven car other than
        /// the caller, so the lowest such slot wins. Otherwise, or when none qualifies, it returns
        /// the player, or null when there is no player.
        /// </summary>
        public Transform GetRandomTarget(CarController carControllerScript)
        {
            if (CommonMethods.RandomBool(probabilityToAssignEnemy))
            {
                for (int i = 0; i < cars.Length; i++)
                {
                    if (cars[i].IsAlive() && cars[i].occupied && (cars[i].occupyingPersonStatus.isPlayer == false) && !cars[i].IsThisCar(carControllerScript))
                    {
                        return cars[i].carController.transform;
                    }
                }
            }

            if (managerOperations.personAccounts.player)
            {
                return managerOperations.personAccounts.player.transform;
            }
            return null;
        }


        /// <summary>
        /// Finds the nearest alive unoccupied car by squared distance, which orders cars the same
        /// as true distance without a square root. Ties keep the earlier slot, and the result is
        /// null when no car is free.
        /// </summary>
        public CarStatus RequestClosestFreeCar(Vector3 fromWorldPoint)
        {
            bool first = true;
            int closest = 0;
            float closestDist = 0;
            float tempDist = 0;
            for (int i = 0; i < cars.Length; i++)
            {
                if (cars[i].IsAlive() && !cars[i].occupied)
                {
                    if (first)
                    {
                        first = false;
                        closest = i;
                        closestDist = cars[i].GetSquareDistance(fromWorldPoint);
                    }
                    else
                    {
                        tempDist = cars[i].GetSquareDistance(fromWorldPoint);
                        if (closestDist > tempDist)
                        {
                            closest = i;
                            closestDist = tempDist;
                        }
                    }
                }
            }

            if (first)
            {
                return null;
            }

            return cars[closest];
        }



        /// <summary>
        /// Returns null when no car is free, and a tie in both health and distance keeps the
        /// earlier slot. Example: health 80 at 10 units and 80 at 5 units picks the second, while
        /// 90 at any distance beats both.
        /// </summary>
        public CarStatus RequestCarWithMaxHealth(Vector3 fromWorldPoint)
        {
            //find car with max health and, among equals, the smallest distance.
            bool first = true;
            int closest = 0;
            float closestDist = 0f, tempDist = 0f, closestHealth = 0f, tempHealth = 0f;
            for (int i = 0; i < cars.Length; i++)
            {
                if (cars[i].IsAlive() && !cars[i].occupied)
                {
                    if (first)
                    {
                        first = false;
                        closest = i;
                        closestHealth = cars[i].carHealth.currHealth;
                        closestDist = cars[i].GetSquareDistance(fromWorldPoint);
                    }
                    else
                    {
                        tempHealth = cars[i].carHealth.currHealth;
                        tempDist = cars[i].GetSquareDistance(fromWorldPoint);
                        if (tempHealth > closestHealth)
                        {
                            closest = i;
                            closestHealth = tempHealth;
                            closestDist = tempDist;
                        }
                        else if (tempHealth == closestHealth && closestDist > tempDist)
                        {
                            closest = i;
                            closestHealth = tempHealth;
                            closestDist = tempDist;
                        }
                    }
                }
            }

            if (first)
            {
                return null;
            }
            return cars[closest];
        }
    }
}
