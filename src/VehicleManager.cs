using UnityEngine;

/// <summary>
/// The vehicles and their upgrades, on the object tagged "VehicleManager". The vehicle menu upgrades
/// multiplayerVehicleArray and the levels read vehicleArray: both are the same array.
/// </summary>
public class VehicleManager : MonoBehaviour
{
	[System.Serializable]
	public class VehicleDetail
	{
		public string name;
		/// <summary>
		/// Upgrade levels start at 1 and stop at 4; the price of the next upgrade is at index level-1.
		/// </summary>
		public int engineCurrentUpgradeLevel = 1;
		public int handlingCurrentUpgradeLevel = 1;
		public int brakeCurrentUpgradeLevel = 1;
		public int[] engineUpgradePrice;
		public int[] handlingUpgradePrice;
		public int[] brakeUpgradePrice;
	}

	public static VehicleDetail[] vehicleArray;
	private static VehicleManager instance;

	public VehicleDetail[] multiplayerVehicleArray;

	void Awake()
	{
		if (instance && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		vehicleArray = multiplayerVehicleArray;
		SaveandLoad.Load();
	}
}
