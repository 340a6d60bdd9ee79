/*
 * Shows or hides each guard object of the menu car according to the unlocked upgrades for the
 * current vehicle.
 */
using UnityEngine;
namespace CarDerby2017
{
	public class MenuCarsArmorListener : MonoBehaviour
	{
		public GameObject[] guards;

		public void UpdateArmorOnDisplay()
		{
            // Assumes a non-empty array whose first guard's parent holds the whole set.
            guards[0].transform.parent.gameObject.SetActive(true);
            // Vehicles are numbered from 1 and each one owns 7 upgrade slots; for vehicle 2, guard
            // 3 reads index 1*7+3 = 10.
            int vehicleID = UserPrefs.currentVehicle - 1;
            for (int i = 0; i < guards.Length; i++)
            {
                if (UserPrefs.unlockedCarUpgrades[vehicleID * 7 + i])
                {
                    guards[i].SetActive(true);
                }
                else
                {
                    guards[i].SetActive(false);
                }
            }
        }
	}
}
