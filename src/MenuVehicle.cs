using UnityEngine;

/// <summary>
/// A car shown on the vehicle menu's stand.
/// </summary>
[System.Serializable]
public class MenuVehicle
{
	public GameObject vehicle;
}
