/*
 * Stores the engine, handling and brake upgrade levels of each VehicleManager.vehicleArray entry
 * as PlayerPrefs ints keyed by array index, such as "Vehicle0Engine". Save writes them out to
 * disk. On Load, an entry whose key is missing keeps its current level.
 */
using UnityEngine;

/// <summary>
/// Keeps the vehicles' upgrade levels in PlayerPrefs.
/// </summary>
public static class SaveandLoad
{
	public static void Save()
	{
		VehicleManager.VehicleDetail[] vehicles = VehicleManager.vehicleArray;
		for (int i = 0; i < vehicles.Length; i++)
		{
			PlayerPrefs.SetInt("Vehicle" + i + "Engine", vehicles[i].engineCurrentUpgradeLevel);
			PlayerPrefs.SetInt("Vehicle" + i + "Handling", vehicles[i].handlingCurrentUpgradeLevel);
			PlayerPrefs.SetInt("Vehicle" + i + "Brake", vehicles[i].brakeCurrentUpgradeLevel);
		}
		PlayerPrefs.Save();
	}

	public static void Load()
	{
		VehicleManager.VehicleDetail[] vehicles = VehicleManager.vehicleArray;
		for (int i = 0; i < vehicles.Length; i++)
		{
			// Keys follow array position, so reordering vehicleArray would hand saved levels to
			// other vehicles.
			vehicles[i].engineCurrentUpgradeLevel = PlayerPrefs.GetInt("Vehicle" + i + "Engine", vehicles[i].engineCurrentUpgradeLevel);
			vehicles[i].handlingCurrentUpgradeLevel = PlayerPrefs.GetInt("Vehicle" + i + "Handling", vehicles[i].handlingCurrentUpgradeLevel);
			vehicles[i].brakeCurrentUpgradeLevel = PlayerPrefs.GetInt("Vehicle" + i + "Brake", vehicles[i].brakeCurrentUpgradeLevel);
		}
	}
}
