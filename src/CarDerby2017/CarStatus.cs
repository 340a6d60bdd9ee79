/*
 * Holds one car's slot: its controller, health component, wheels, alive flag and current driver.
 * Occupy and Evacuate switch a car between parked and driven, changing wheel mass, VehicleControl,
 * the health owner and the HUD. DeclareDead breaks the car into falling debris and has CarAccounts
 * destroy the rest. The remaining methods let CarAccounts match and measure cars.
 */
using UnityEngine;

namespace CarDerby2017
{
    [System.Serializable]
    public class CarStatus
    {
        public int carID;
        public CarController carController;
        public CarHealth carHealth { get; private set; }
        public bool isAttackingPlayer;

        WheelCollider[] wheels;
        /// <summary>
        /// Latches false: once DeclareDead runs or IsAlive sees any failed check, it never turns
        /// true again.
        /// </summary>
        private bool isAlive = true;
        public bool occupied;
        public PersonController occupyingPersonStatus;

        /// <summary>
        /// The controller must not be null. Wheels start at mass 10, the parked value that Evacuate
        /// also restores.
        /// </summary>
        public CarStatus(int carIDinAllCars, CarController carControllerScript)
        {
            carID = carIDinAllCars;
            carController = carControllerScript;
            carHealth = carController.gameObject.GetComponent<CarHealth>();
            isAlive = true;
            occupied = false;
            wheels = carController.transform.GetComponentsInChildren<WheelCollider>();
            foreach (WheelCollider wheel in wheels)
            {
                wheel.mass = 10;
            }
        }


        /// <summary>
        /// carController and carHealth use Unity's null check, so a destroyed car reads as dead and
        /// stays dead.
        /// </summary>
        public bool IsAlive()
        {
            if (carController && carHealth && isAlive && carHealth.IsAlive())
            {
                return true;
            }
            else
            {
                isAlive = false;
                return false;
            }
        }

        /// <summary>
        /// Each mesh is unparented before the car is destroyed, so the parts survive it as loose
        /// rigid bodies. The part named Body gets mass 600, is darkened and is removed after 10
        /// seconds; the rest go after 5.
        /// </summary>
        public void DeclareDead()
        {
            isAlive = false;

            MeshRenderer[] mr = carController.gameObject.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < mr.Length; i++)
            {
                mr[i].transform.SetParent(null);
                mr[i].gameObject.AddComponent<BoxCollider>();
                mr[i].gameObject.AddComponent<Rigidbody>();
                if (mr[i].gameObject.name.Equals("Body"))
                {
                    mr[i].gameObject.GetComponent<Rigidbody>().mass = 600;
                    mr[i].materials[0].color = new Color(0.2f, 0.2f, 0.2f, 1);
                    mr[i].materials[0].SetFloat("_FresnelScale", 0.3f);

                    CommonMethods.instance.DestroyGameObjecUsingCoroutine(mr[i].gameObject, 10);
                }
                else
                {
                    CommonMethods.instance.DestroyGameObjecUsingCoroutine(mr[i].gameObject, 5);

                }
            }


            // The fire shows at the car's position, then CarAccounts destroys the car root; this
            // must come after the parts are detached.
            ManagerOperations.instance.carAccounts.EnableFireComplex(carController.transform.position);
            ManagerOperations.instance.carAccounts.DestroyVehicle(carController);


        }

        /// <summary>
        /// Fails when the car already has a driver or driver is null. The player flag is set before
        /// the HUD update and the zero-damage call, so both see the new owner; wheels get mass 1000
        /// while driven.
        /// </summary>
        public bool Occupy(PersonController driver)
        {
            if (occupied)
            {
                return false;
            }
            if (driver == null)
            {
                return false;
            }

            carHealth.isPlayer = driver.isPlayer;
            if (carHealth.isPlayer)
            {
                carHealth.SetHealthAndArmorOnHUD();
            }
            carHealth.TakeDamage(0, false);
            occupied = true;
            occupyingPersonStatus = driver;
            carController.gameObject.GetComponent<VehicleControl>().enabled = true;
            foreach (WheelCollider wheel in wheels)
            {
                wheel.mass = 1000;
            }

            return true;
        }

        /// <summary>
        /// Only the current driver can leave. The HUD reset comes before isPlayer is cleared,
        /// because it runs only while that flag is still true.
        /// </summary>
        public bool Evacuate(PersonController driver)
        {
            if (occupied && driver == occupyingPersonStatus)
            {
                occupied = false;
                if (carHealth.isPlayer)
                {
                    ManagerOperations.instance.HUD.GetComponent<HUDMenuEventListner>().ResetHealthAndArmor();
                }
                carHealth.isPlayer = false;
                carHealth.TakeDamage(0, false);
                occupyingPersonStatus = null;
                carController.gameObject.GetComponent<VehicleControl>().enabled = false;
                foreach (WheelCollider wheel in wheels)
                {
                    wheel.mass = 10;
                }

                return true;
            }
            return false;
        }

        public bool IsThisCar(CarController carControllerScript)
        {
            if (carController == carControllerScript)
            {
                return true;
            }
            return false;
        }
        public bool IsThisCar(Transform carTransform)
        {
            if (carTransform == carController.transform)
            {
                return true;
            }
            return false;
        }
        public float GetSquareDistance(Transform fromWorldTransform)
        {
            return GetSquareDistance(fromWorldTransform.position);
        }

        /// <summary>
        /// Squared distance, used by CarAccounts for comparisons; GetDistance gives the true
        /// length.
        /// </summary>
        public float GetSquareDistance(Vector3 fromWorldPoint)
        {
            return (Vector3.SqrMagnitude(fromWorldPoint - carController.transform.position));
        }
        public float GetDistance(Transform fromWorldTransform)
        {
            return GetDistance(fromWorldTransform.position);
        }

        public float GetDistance(Vector3 fromWorldPoint)
        {
            return (Vector3.Distance(fromWorldPoint, carController.transform.position));
        }

    }
}
