/*
 * Plays level 4 and drives the player's car through each input path: HUD buttons, keys, the
 * on-screen wheel and tilt, and then the timer, respawn and camera buttons. Input is sent as
 * messages with Game.Tap or as commands with PlayerHost.Run, and Game.Wait advances simulated time
 * before each check.
 */
using CarDerby2017;
using UnityEngine;
using Xunit;

public class DrivingTests
{
    static Transform PlayerCar => Play.Manager.carAccounts.cars[0].carController.transform;

    /// <summary>
    /// Measures only the distance along the car's starting forward direction, so turning or sliding
    /// sideways does not count; for example, 1.5 seconds of acceleration must carry the car more
    /// than 2 units ahead.
    /// </summary>
    static float Forward(System.Action drive, float seconds = 1.5f)
    {
        Transform car = PlayerCar;
        Vector3 start = car.position, forward = car.forward;
        drive();
        Game.Wait(seconds);
        return Vector3.Dot(car.position - start, forward);
    }

    [Fact]
    public void HudPedalsAndSteeringButtonsDriveThePlayersCar()
    {
        Game.Boot();
        Play.Level(4);
        Game.Wait(2);
        Assert.True(Forward(() => Game.Tap("HUD", "onPressAccelerateForward", "true")) > 2);

        float yaw = PlayerCar.eulerAngles.y;
        Game.Tap("HUD", "onPressTurnRight", "true");
        Game.Wait(0.5f);
        // Half a second of right turn must swing the car more than 5 degrees away from its
        // starting heading.
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, yaw, 0), PlayerCar.rotation) > 5);
        Game.Tap("HUD", "onReleaseTurnRight");

        Game.Tap("HUD", "onReleaseAccelerateForward");
        // Forward speed is read just before braking, and one second of braking must take off more
        // than 2.
        float speed = Vector3.Dot(PlayerCar.GetComponent<Rigidbody>().velocity, PlayerCar.forward);
        Game.Tap("HUD", "onPressBrake", "true");
        Game.Wait(1);
        Assert.True(Vector3.Dot(PlayerCar.GetComponent<Rigidbody>().velocity, PlayerCar.forward) < speed - 2);
        Game.Tap("HUD", "onReleaseBrake");
    }

    [Fact]
    public void KeysDriveAndTheWheelAndTiltSchemesSteer()
    {
        Game.Boot();
        Play.Level(4);
        Game.Wait(2);
        Assert.True(Forward(() => PlayerHost.Run("key W down")) > 2);
        PlayerHost.Run("key W up");

        // The tilt factor is set to zero so that only the wheel drag sets the steering, until tilt
        // is enabled again below.
        UserPrefs.accelerometerFactor = 0;
        HUDMenuEventListner hud = Play.Manager.HUD.GetComponent<HUDMenuEventListner>();
        hud.steeringWheel.gameObject.SetActive(true);
        Game.Tap("SteeringWheel", "OnDrag", "100");
        Game.Wait(0.1f);
        Assert.Equal(0.5f, HUDMenuEventListner.steerPressedTime, 3);
        Game.Tap("SteeringWheel", "OnPress", "false");
        Game.Wait(1);
        Assert.Equal(0f, HUDMenuEventListner.steerPressedTime);

        UserPrefs.accelerometerFactor = 1;
        PlayerHost.Run("tilt -0.5");
        Game.Wait(0.1f);
        // With the factor at 1, a tilt of -0.5 must give a steering value of -0.75 and a full left
        // turn, while a tilt of 0.1 gives no turn.
        Assert.Equal(-0.75f, HUDMenuEventListner.steerPressedTime, 3);
        Assert.Equal(-1, WheelControllerGenericNew.curStatus.turn);
        PlayerHost.Run("tilt 0.1");
        Game.Wait(0.1f);
        Assert.Equal(0, WheelControllerGenericNew.curStatus.turn);
    }

    [Fact]
    public void TimerCountsAndTheRespawnAndCameraButtonsWork()
    {
        Game.Boot();
        Play.Level(4);
        HUDMenuEventListner hud = Play.Manager.HUD.GetComponent<HUDMenuEventListner>();
        Game.Wait(2);
        float time = hud.time;
        Game.Wait(65);
        // Compared to 0 decimal places; about 67 seconds have passed by now, so the label must
        // begin with "1 : ".
        Assert.Equal(time + 65, hud.time, 0);
        Assert.StartsWith("1 : ", hud.timerLabel.text);

        PlayerCar.position += new Vector3(20, 0, 0);
        hud.respawnButton.SetActive(true);
        // The car is moved 20 units away first; respawning must return it to the first spawn point
        // and keep it kinematic for about a second.
        Game.Tap("HUD", "OnRespawnButtonPressed");
        Transform spawn = Play.Manager.carAccounts.carSpawningTransforms[0];
        Assert.Equal(spawn.position.x, PlayerCar.position.x, 2);
        Assert.True(PlayerCar.GetComponent<Rigidbody>().isKinematic);
        Game.Wait(1.1f);
        Assert.False(PlayerCar.GetComponent<Rigidbody>().isKinematic);

        int mode = hud.vm.cameraController.cameraMode;
        Game.Tap("HUD", "onClickCameraButton");
        // The camera button steps to the next mode and wraps to 0 after the last one.
        Assert.Equal((mode + 1) % hud.vm.cameraController.modeCount, hud.vm.cameraController.cameraMode);
    }
}
