/*
 * Holds the ordered waypoint chain and registers itself with ManagerOperations on Start, so cars
 * can follow it back into the arena.
 */
using UnityEngine;

namespace CarDerby2017
{
	public class CarWaypoints : MonoBehaviour
	{
		public Transform[] allWaypoints;

		public void Start()
		{
			ManagerOperations.instance.carWaypoints = this;
		}

		public Transform GetFirstWaypoint()
		{
			return allWaypoints[0];
		}

		public Transform GetLastWaypoint()
		{
			return allWaypoints[allWaypoints.Length - 1];
		}

		/// <summary>
		/// Returns null for the last waypoint or for one not in the list; callers treat null as the
		/// end of the chain.
		/// </summary>
		public Transform GetNextWaypoint(Transform currentWaypoint)
		{
			for (int i = 0; i < allWaypoints.Length; ++i)
			{
				if (currentWaypoint == allWaypoints[i])
				{
					if (i + 1 < allWaypoints.Length)
					{
						return allWaypoints[i + 1];
					}
				}
			}
			return null;
		}

		public Transform GetNearestWaypoint(Transform fromTransform)
		{
			// Squared-distance bound, so only waypoints closer than 1000 units can be picked;
			// returns null if none qualify.
			float dist = 1000000;
			int minIndex = -1;
			float currDist;
			for (int i = 0; i < allWaypoints.Length; i++)
			{
				currDist = CommonMethods.instance.GetSquareDistance(fromTransform.position, allWaypoints[i].position);
				if (currDist < dist)
				{
					minIndex = i;
					dist = currDist;
				}
			}

			if (minIndex == -1)
			{
				return null;
			}

			return allWaypoints[minIndex];
		}
	}
}
