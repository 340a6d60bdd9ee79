using CarDerby2017;
using UnityEngine;
using Xunit;

public class EngineRulesTests
{
    [Fact]
    public void WaypointsChainToTheLastAndThenNull()
    {
        Game.Boot();
        GameObject holder = new GameObject("Waypoints");
        CarWaypoints waypoints = holder.AddComponent<CarWaypoints>();
        waypoints.allWaypoints = new[] { new GameObject("A").transform, new GameObject("B").transform, new GameObject("C").transform };

        Assert.Same(waypoints.allWaypoints[1], waypoints.GetNextWaypoint(waypoints.allWaypoints[0]));
        Assert.Same(waypoints.allWaypoints[2], waypoints.GetNextWaypoint(waypoints.allWaypoints[1]));
        Assert.Null(waypoints.GetNextWaypoint(waypoints.allWaypoints[2]));
        Assert.Null(waypoints.GetNextWaypoint(holder.transform));
    }
}
