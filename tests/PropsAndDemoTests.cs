/*
 * Checks scene props and the demo arena over time: the lava texture scroll, shots flying toward
 * their targets, the pushed spaceship and the turning vehicle-menu stand. It also covers how a car
 * is righted or killed depending on its pose, the demo camera's views and the hero's health. Most
 * checks read a value, wait a fixed time with Game.Wait and compare, so they rely on time running
 * at normal speed.
 */
using System.Linq;
using CarDerby2017;
using UnityEngine;
using Xunit;

public class PropsAndDemoTests
{
    [Fact]
    public void LavaScrollsShotsFlyBetweenPolesAndTheSpaceshipIsPushed()
    {
        Game.Boot();
        Play.Level(4);
        Material lava = PlayerHost.Find("Lava").GetComponent<Renderer>().material;
        float offset = lava.GetTextureOffset("_Splat1").y;
        Game.Wait(1);
        // The _Splat1 offset should grow by 0.5 per second, checked to one decimal place.
        Assert.Equal(offset + 0.5f, lava.GetTextureOffset("_Splat1").y, 1);

        EffectSettings shot = Object.FindObjectsOfType<EffectSettings>().First();
        Assert.True(shot.Target);
        float distance = Vector3.Distance(shot.transform.position, shot.Target.transform.position);
        Game.Wait(0.05f);
        Assert.True(shot);
        // After 50 ms the shot must still exist and must be nearer its target than before.
        Assert.True(Vector3.Distance(shot.transform.position, shot.Target.transform.position) < distance);

        AddForce spaceship = Object.FindObjectOfType<AddForce>();
        Assert.Same(spaceship.T, spaceship.M.mainTexture);
        // The spaceship must end up more than one unit from (40, 1, -40), the point the test uses
        // as its starting reference.
        Assert.True(Vector3.Distance(new Vector3(40, 1, -40), spaceship.transform.position) > 1);
    }

    [Fact]
    public void TheVehicleMenusStandTurns()
    {
        Game.Boot();
        Play.VehicleMenu();
        Transform stand = PlayerHost.Find("Stand").transform;
        Game.Wait(1);
        // One second of turning should give 10 degrees of yaw, so the stand turns at 10 degrees
        // per second.
        Assert.Equal(10, stand.eulerAngles.y, 0);
    }

    [Fact]
    public void AnUpsideDownCarGetsHelpATiltedOneIsSetStraightAndAFallenOneDies()
    {
        Game.Boot();
        Play.Level(4);
        Game.Wait(3);
        CarStatus[] cars = Play.Manager.carAccounts.cars;
        Transform playerCar = cars[0].carController.transform;
        playerCar.rotation = Quaternion.Euler(0, 0, 180);
        // The flipped car is lifted by 2 so it does not stick in the ground, and the 3-second wait
        // gives the upside-down check time to bring up the respawn button.
        playerCar.position += Vector3.up * 2;
        Game.Wait(3);
        Assert.True(Play.Manager.HUD.GetComponent<HUDMenuEventListner>().respawnButton.activeSelf);

        CarStatus spare = cars.First(c => !c.occupied);
        spare.carController.transform.position = new Vector3(-100, 3, 0);
        spare.carController.transform.rotation = Quaternion.Euler(0, 40, 30);
        Game.Wait(1.5f);
        // A roll of 30 degrees is straightened to 0 while the 40-degree heading is kept.
        Assert.Equal(0, spare.carController.transform.eulerAngles.z, 0);
        Assert.Equal(40, spare.carController.transform.eulerAngles.y, 0);
        spare.carController.transform.position = new Vector3(-100, 6, 0);
        spare.carController.transform.rotation = Quaternion.Euler(0, 40, -5);
        Game.Wait(1.5f);
        // A roll of -5, read back as 355, is left alone, so small tilts are not corrected.
        Assert.Equal(355, spare.carController.transform.eulerAngles.z, 0);

        spare.carController.transform.position = new Vector3(0, -30, 0);
        Game.Wait(0.5f);
        // Dropping a car to y -30 counts as a fall, and the car must be dead within half a second.
        Assert.False(spare.IsAlive());
    }

    [Fact]
    public void TheDemoArenaHasOnlyAiFightersAndTheCameraCyclesItsViews()
    {
        Game.Boot();
        Application.LoadLevel("Demo Arena");
        Game.Wait(12);
        Assert.True(Play.Manager.isDemoScene);
        Assert.All(Object.FindObjectsOfType<PersonController>(), p => Assert.False(p.isPlayer));
        Assert.True(Object.FindObjectsOfType<PersonController>().Length > 1);
        CameraController camera = Camera.main.GetComponent<CameraController>();
        var seen = new System.Collections.Generic.HashSet<CameraType>();
        // Sampling every 5 seconds for 40 seconds should catch both the round view and the
        // follow-car view.
        for (int i = 0; i < 8; i++)
        {
            seen.Add(camera.cameraType);
            Game.Wait(5);
        }
        Assert.Contains(CameraType.GivingRoundView, seen);
        Assert.Contains(CameraType.FollowCar, seen);
    }

    [Fact]
    public void HeroHealthTakesHitsReplenishesOnceAndAtZeroLeavesARagdoll()
    {
        Play.OnFoot();
        HealthPlayer hero = Play.Player.GetComponent<HealthPlayer>();
        Game.Tap("Catman", "ApplyDamage", "30");
        Assert.Equal(70, hero.health);
        Assert.True(hero.hitEffect.isPlaying);
        Game.Tap("Catman", "ReplinishFullHealth");
        Assert.Equal(100, hero.health);
        Game.Tap("Catman", "ApplyDamage", "30");
        Game.Tap("Catman", "ReplinishFullHealth");
        // The second ReplinishFullHealth leaves health at 70, so the refill works only once.
        Assert.Equal(70, hero.health);

        Vector3 at = hero.transform.position;
        Game.Tap("Catman", "ApplyDamage", "100");
        Assert.Equal(0, hero.health);
        Assert.False(hero.gameObject.activeSelf);
        // At zero health the hero is deactivated and a ragdoll clone appears within 0.1 units of
        // where it stood.
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "HeroRagdoll(Clone)" && Vector3.Distance(t.position, at) < 0.1f);
    }
}
