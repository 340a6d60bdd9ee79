using UnityEngine;

namespace CarDerby2017
{
	/// <summary>
	/// The part of a map outside the arena where the fighters spawn; PersonAccounts switches it on
	/// once they have all spawned.
	/// </summary>
	public class SpawningArea : MonoBehaviour
	{
	}
}
