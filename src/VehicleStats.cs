/// <summary>
/// What the vehicle menu shows of a car: its name, price and base stats out of 100.
/// </summary>
[System.Serializable]
public class VehicleStats
{
	public string name;
	public int price;
	public float topspeed;
	public float control;
	public float accel;
}
