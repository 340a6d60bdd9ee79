namespace CarDerby2017
{
	/// <summary>
	/// The arena's shape, which CommonMethods' boundary test follows.
	/// </summary>
	public enum SceneType { Rectangle, Circular }
}
