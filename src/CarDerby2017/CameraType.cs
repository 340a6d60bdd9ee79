namespace CarDerby2017
{
	/// <summary>
	/// What the main camera does: follow a person or a car, circle the arena, or stay still.
	/// </summary>
	public enum CameraType { FollowPerson, FollowCar, GivingRoundView, Idle }
}
