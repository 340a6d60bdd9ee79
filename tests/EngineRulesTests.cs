/*
 * Checks game rules inside loaded scenes and levels: waypoint chaining and nearest lookup, arena
 * boundaries and angles, how free cars are picked, the AI car's return-to-arena lock, the energy
 * bar's empty-and-refill cycle and the ground check. Each test starts from Game.Boot, so static
 * progress and saves are fresh. Scene loads a named scene directly, while Play.Level goes through
 * the menus. Game.Wait lets frames pass so the scene's own code runs before each assertion.
 */
using System.Linq;
using CarDerby2017;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineRulesTests
{
    /// <summary>
    /// Boots a fresh player, then loads a scene by name without the menus; the 0.1 s wait lets the
    /// scene's objects start, so singletons such as CommonMethods.instance are set before the test
    /// reads them.
    /// </summary>
    static void Scene(string name)
    {
        Game.Boot();
        Application.LoadLevel(name);
        Game.Wait(0.1f);
    }

    [Fact]
    public void WaypointsChainToTheLastAndThenNull()
    {
        Scene("Whirlpool Scene");
        CarWaypoints waypoints = ManagerOperations.instance.carWaypoints;
        Transform[] all = waypoints.allWaypoints;
        Assert.Same(all[1], waypoints.GetNextWaypoint(all[0]));
        Assert.Same(all[2], waypoints.GetNextWaypoint(all[1]));
        // The last waypoint has no successor. A transform outside the list, here the container
        // itself, also yields null rather than wrapping to the first waypoint.
        Assert.Null(waypoints.GetNextWaypoint(all[2]));
        Assert.Null(waypoints.GetNextWaypoint(waypoints.transform));
        // A new GameObject sits at the origin, so in this scene the third waypoint must be the one
        // nearest to it.
        Assert.Same(all[2], waypoints.GetNearestWaypoint(new GameObject("Near").transform));
    }

    [Fact]
    public void RectangleBoundariesAreStrictAndTheRingExcludesItsHole()
    {
        Scene("Wirepool_01");
        CommonMethods arena = CommonMethods.instance;
        // Wirepool_01 is a rectangle: (49, 0, -49) lies inside while x = 50 lies outside, so the
        // edge at 50 itself does not count as inside.
        Assert.True(arena.IsWithInTheBoundries(new Vector3(49, 0, -49)));
        Assert.False(arena.IsWithInTheBoundries(new Vector3(50, 0, 0)));
        Assert.True(arena.IsWithInTheBoundries(Vector3.zero));

        Scene("Derby Arena");
        arena = CommonMethods.instance;
        // Derby Arena is a ring: its centre is outside, a point at radius 30 (the
        // circleDistanceFromCenter checked below) is inside, and z = 50 lies beyond the outer
        // edge.
        Assert.False(arena.IsWithInTheBoundries(Vector3.zero));
        Assert.True(arena.IsWithInTheBoundries(new Vector3(30, 0, 0)));
        Assert.False(arena.IsWithInTheBoundries(new Vector3(0, 0, 50)));
        Assert.Equal(30, arena.circleDistanceFromCenter);
        Transform south = new GameObject("South").transform;
        south.position = new Vector3(0, 0, -5);
        // A point 5 units along -z from the centre must measure 270 degrees, compared to three
        // decimals.
        Assert.Equal(270, arena.AngleFromCenter(south), 3);
    }

    [Fact]
    public void AFreeCarIsTheNearestOneAndAnAiTakesTheHealthiestThenTheNearest()
    {
        Game.Boot();
        Play.Level(4);
        CarAccounts accounts = Play.Manager.carAccounts;
        CarStatus[] free = accounts.cars.Where(c => !c.occupied).ToArray();
        // The test relies on level 4 leaving exactly two cars unoccupied.
        Assert.Equal(2, free.Length);
        Vector3 nearSecond = free[1].carController.transform.position + Vector3.right;
        // A point one unit from the second free car makes that car the closest, whatever its place
        // in the list.
        Assert.Same(free[1], accounts.RequestClosestFreeCar(nearSecond));

        free[1].carHealth.currHealth = free[0].carHealth.currHealth + 10;
        // With 10 more health the second car wins, even though the query is made from the first
        // car's own position.
        Assert.Same(free[1], accounts.RequestCarWithMaxHealth(free[0].carController.transform.position));
        free[1].carHealth.currHealth = free[0].carHealth.currHealth;
        // On equal health the nearer car wins; the query point is one unit from the first car.
        Assert.Same(free[0], accounts.RequestCarWithMaxHealth(free[0].carController.transform.position + Vector3.right));

        foreach (CarStatus car in free)
            car.occupied = true;
        // Once every car is occupied, both requests return null rather than an occupied car.
        Assert.Null(accounts.RequestClosestFreeCar(Vector3.zero));
        Assert.Null(accounts.RequestCarWithMaxHealth(Vector3.zero));
    }

    [Fact]
    public void ACarReturningToTheArenaIgnoresOrdersUntilItPassesTheLastWaypoint()
    {
        Game.Boot();
        UserPrefs.unlockLevelsArrays[0] = 3;
        Play.Level(3);
        PersonStatus[] enemies = Play.Manager.personAccounts.enemies;
        // Polls in half-second steps, at most 40 times (20 s), until the first enemy exists and is
        // driving, so that its car is under AI control.
        for (int i = 0; i < 40 && (enemies[0] == null || enemies[0].personController.personMode != PersonMode.Drive); i++)
            Game.Wait(0.5f);
        // The first occupied car whose occupant is not the player is the enemy's car.
        CarController car = Play.Manager.carAccounts.cars.First(c => c.occupied && !c.occupyingPersonStatus.isPlayer).carController;
        Assert.Equal(CarAIMode.ReturningToArena, car.carAIMode);
        car.ChangeMode(CarAIMode.AttackMode);
        // While the car is still returning to the arena, ChangeMode leaves its mode unchanged.
        Assert.Equal(CarAIMode.ReturningToArena, car.carAIMode);

        // Placing the car on each waypoint in order, with a short wait between, carries it past
        // the last one; only then does it switch to FreePlayMode and accept a new mode.
        foreach (Transform waypoint in Play.Manager.carWaypoints.allWaypoints)
        {
            car.transform.position = waypoint.position;
            Game.Wait(0.1f);
        }
        Assert.Equal(CarAIMode.FreePlayMode, car.carAIMode);
        car.ChangeMode(CarAIMode.AttackMode);
        Assert.Equal(CarAIMode.AttackMode, car.carAIMode);
    }

    [Fact]
    public void EnergyEmptiesOnUseStaysEmptyUntilReleasedAndRefillsToFull()
    {
        Game.Boot();
        Play.Level(4);
        JetPackCoolDown energy = Play.Manager.HUD.GetComponent<HUDMenuEventListner>().EnergyBar;
        Assert.True(energy.CanUseSuperPower());
        energy.UseEnergy();
        // UseEnergy empties the bar at once, and it stays empty for as long as refill is off.
        Assert.True(energy.IsEnergyBarEmpty);
        Game.Wait(1);
        Assert.True(energy.IsEnergyBarEmpty);
        energy.IsRefillEnabled = true;
        Game.Wait(1.5f);
        // From empty, 1.5 s of refill gives about 0.5 (one decimal). At that level the superpower
        // is still refused; after 2 more seconds it is allowed again.
        Assert.Equal(0.5f, energy.Energy, 1);
        Assert.False(energy.CanUseSuperPower());
        Game.Wait(2);
        Assert.True(energy.CanUseSuperPower());
    }

    [Fact]
    public void GroundCheckSeesABoxBelowWithinItsHeight()
    {
        Scene("Derby Arena");
        GameObject hero = new GameObject("Hero");
        GroundCheck check = hero.AddComponent<GroundCheck>();
        // The check works from the hero's own object, up to 0.3 units below, against the Ground
        // layer only.
        check.GroundCheckObject = hero;
        check.MaximumGroundHeight = 0.3f;
        check.GroundLayer = LayerMask.GetMask("Ground");
        hero.transform.position = new Vector3(5, 0.2f, 5);
        Game.Wait(0.05f);
        // At y = 0.2 the surface below is within the 0.3 limit, so the hero counts as grounded; at
        // y = 0.5 he does not.
        Assert.True(check.isGrounded);
        hero.transform.position = new Vector3(5, 0.5f, 5);
        Game.Wait(0.05f);
        Assert.False(check.isGrounded);
        // At the same spot, checking only the Vehicles layer makes him not grounded, so the mask
        // decides what counts as ground.
        check.GroundLayer = LayerMask.GetMask("Vehicles");
        hero.transform.position = new Vector3(5, 0.2f, 5);
        Game.Wait(0.05f);
        Assert.False(check.isGrounded);
    }
}
