/*
 * Boots the game, plays level 5 and checks the derby setup: each fighter seated in its car, the AI
 * cars driving off, and the camera and marker following the player. A second test crashes the
 * player's car into an enemy until the enemy is wrecked, checking that armour absorbs damage
 * before health does. Each test waits in simulated seconds through Game.Wait, so every assertion
 * reads the state after that much play.
 */
using System.Linq;
using CarDerby2017;
using UnityEngine;
using Xunit;

public class DerbyLevelTests
{
    [Fact]
    public void LevelStartsWithItsFightersInCarsAndTheAiRoamsAndFollows()
    {
        Game.Boot();
        Play.Level(5);
        Game.Wait(8);
        ManagerOperations manager = Play.Manager;
        Assert.Equal("Wirepool_01", Application.loadedLevelName);
        Assert.Equal(manager.progressionManager.GetTotalNumOfCars(), manager.carAccounts.cars.Length);
        Assert.Equal(manager.progressionManager.GetNumOfEnemies(), manager.personAccounts.enemies.Length);
        Assert.Equal(PersonMode.Drive, Play.Player.personMode);
        Assert.All(manager.personAccounts.enemies, e => Assert.True(e.IsInCar));
        Assert.Same(Play.Player, manager.carAccounts.cars[0].occupyingPersonStatus);
        Assert.True(manager.carAccounts.cars[0].carController.isPlayerCar);
        // The prefab asset itself must not be marked as the player's car; a copy is then spawned
        // and destroyed with isPlayer set on the prefab, and any exception from that fails the
        // test.
        GameObject prefab = manager.carAccounts.carPrefabs[UserPrefs.currentVehicle - 1];
        Assert.False(prefab.GetComponent<CarController>().isPlayerCar);
        prefab.GetComponent<CarHealth>().isPlayer = true;
        Object.Destroy(Object.Instantiate(prefab));

        Vector3[] before = manager.carAccounts.cars.Select(c => c.carController.transform.position).ToArray();
        Game.Wait(3);
        CarStatus[] aiCars = manager.carAccounts.cars.Where(c => c.occupied && !c.occupyingPersonStatus.isPlayer).ToArray();
        // before is indexed by carID, so this relies on each car's carID matching its place in
        // cars; every AI-driven car must have moved more than 2 units in the 3 seconds.
        Assert.All(aiCars, c => Assert.True(Vector3.Distance(before[c.carID], c.carController.transform.position) > 2));

        CameraController camera = Camera.main.GetComponent<CameraController>();
        Assert.Equal(CameraType.FollowCar, camera.cameraType);
        Assert.Same(manager.carAccounts.cars[0].carController.transform, camera.targetToFollow);
        Transform marker = CameraObject.instance.playerindicator;
        Assert.True(marker.gameObject.activeInHierarchy);
        // Compared to 3 decimal places, so the marker must sit over the player's x position.
        Assert.Equal(Play.Player.transform.position.x, marker.position.x, 3);
    }

    [Fact]
    public void CarsDamageEachOtherArmourFirstAndAWreckFallsApart()
    {
        Game.Boot();
        Play.Level(5);
        Game.Wait(6);
        CarStatus player = Play.Manager.carAccounts.cars[0];
        CarStatus enemy = Play.Manager.carAccounts.cars.First(c => c.occupied && !c.occupyingPersonStatus.isPlayer);
        float enemyHealth = enemy.carHealth.currHealth, playerHealth = player.carHealth.currHealth;
        Assert.True(enemy.carHealth.GetArmorRatio() > 0);

        // At 12 per car the first crash must hurt the player while leaving the enemy's health
        // untouched, since its armour takes the hit and drops below a tenth.
        Ram(player, enemy, 12);
        Assert.True(player.carHealth.currHealth < playerHealth);
        Assert.Equal(enemyHealth, enemy.carHealth.currHealth);
        Assert.True(enemy.carHealth.GetArmorRatio() < 0.1f);

        // Up to 20 crashes at 25 per car; the loop stops as soon as the enemy dies.
        for (int i = 0; i < 20 && enemy.IsAlive(); i++)
            Ram(player, enemy, 25);
        Assert.False(enemy.IsAlive());
        Game.Wait(0.1f);
        // A destroyed component converts to false, so the wreck has lost its CarController; a
        // rigidbody named Body with no parent must remain as a loose part.
        Assert.False(enemy.carController);
        Assert.Contains(Object.FindObjectsOfType<Rigidbody>(), b => b.name == "Body" && b.transform.parent == null);
    }

    /// <summary>Puts the enemy car in front of the player's and drives them into each other.</summary>
    static void Ram(CarStatus player, CarStatus enemy, float speed)
    {
        Transform a = player.carController.transform, b = enemy.carController.transform;
        // The enemy is placed 7 units ahead facing back, and both cars get the same speed towards
        // each other, so at 12 they close at 24 units per second and meet within the half-second
        // wait.
        b.position = a.position + a.forward * 7;
        b.rotation = Quaternion.LookRotation(-a.forward);
        a.GetComponent<Rigidbody>().velocity = a.forward * speed;
        b.GetComponent<Rigidbody>().velocity = b.forward * speed;
        Game.Wait(0.5f);
    }
}
