/*
 * Drives the HUD car buttons in the multiplayer city level, where the HUD targets an EVP vehicle:
 * throttle and direction, engine, lights, indicators, hazard, wipers and sports mode, plus the
 * seat-belt XP messages. CityLevel turns on multiplayer mode before entering level 4, which then
 * loads the city scene rather than the arena, and returns the HUD with its target car. The switch
 * states live in the static WheelControllerGenericNew.curStatus, which Game.Boot replaces with a
 * new Status for each test.
 */
using CarDerby2017;
using UnityEngine;
using Xunit;

public class HudCarButtonsTests
{
    static (HUDMenuEventListner hud, EVP.VehicleController car) CityLevel()
    {
        Game.Boot();
        // This must be set before Play.Level, so that the level loaded is the city scene checked
        // below.
        UserPrefs.isMultiplayerMode = true;
        Play.Level(4);
        Assert.Equal("RCC City Photon", Application.loadedLevelName);
        HUDMenuEventListner hud = Play.Manager.HUD.GetComponent<HUDMenuEventListner>();
        return (hud, hud.target);
    }

    [Fact]
    public void CarButtonsSwitchTheEvpCarAndItsLabelsFollow()
    {
        var (hud, car) = CityLevel();
        EVP.VehicleVisuals visuals = car.GetComponent<EVP.VehicleVisuals>();

        Game.Tap("HUD", "onPressAccelerateForward", "true");
        Game.Wait(2);
        Assert.True(car.throttleInput > 1);
        Assert.True(car.speed > 5);
        // Each label must show a truncated value: the speed times SpeedMultiplier cast to int, the
        // simulated gear, and the RPM cast to int.
        Assert.Equal(((int)(car.speed * HUDMenuEventListner.SpeedMultiplier)).ToString(), hud.speedLabel.text);
        Assert.Equal(car.GetComponent<EVP.VehicleAudio>().simulatedGear.ToString(), hud.gearLabel.text);
        Assert.Equal(((int)visuals.getRPM()).ToString(), hud.rpmLabel.text);
        Game.Tap("HUD", "onReleaseAccelerateForward");

        // With reverse selected, the same forward button gives negative throttle; selecting
        // forward drive makes it positive again.
        Game.Tap("HUD", "onClickRwdDrive");
        Game.Tap("HUD", "onPressAccelerateForward", "true");
        Game.Wait(0.5f);
        Assert.True(car.throttleInput < 0);
        Game.Tap("HUD", "onReleaseAccelerateForward");
        Game.Tap("HUD", "onClickFwdDrive");
        Game.Tap("HUD", "onPressAccelerateForward", "true");
        Game.Wait(0.2f);
        Assert.True(car.throttleInput > 0);
        Game.Tap("HUD", "onReleaseAccelerateForward");

        Game.Tap("HUD", "onClickEngine");
        Game.Wait(0.1f);
        // Switching the engine off holds the brake at full, 1; a second tap turns the engine flag
        // back on.
        Assert.False(WheelControllerGenericNew.curStatus.engine);
        Assert.Equal(1, car.brakeInput);
        Game.Tap("HUD", "onClickEngine");
        Assert.True(WheelControllerGenericNew.curStatus.engine);

        Game.Tap("HUD", "onClickLights");
        Assert.True(visuals.headLights);
        // The first tap turns the headlights on in mode 2; two more taps turn them off.
        Assert.Equal(2, visuals.headLightsMode);
        Game.Tap("HUD", "onClickLights");
        Game.Tap("HUD", "onClickLights");
        Assert.False(visuals.headLights);

        Game.Tap("HUD", "onClickLeftIndi");
        Assert.True(visuals.leftIndicator);
        Assert.Equal(-1, WheelControllerGenericNew.curStatus.indi);
        Game.Tap("HUD", "onClickRightIndi");
        Assert.True(visuals.rightIndicator);
        // Turning on the right indicator hides the left indicator's on-state button; left had set
        // indi to -1.
        Assert.False(hud.btnleftIndiOn.activeSelf);
        Game.Tap("HUD", "onClickHazard");
        Assert.True(visuals.hazard);
        Game.Tap("HUD", "onClickWiper");
        Assert.True(visuals.wipers);
        Game.Tap("HUD", "ToggleSportsMode");
        Assert.True(car.sportsMode);
    }

    [Fact]
    public void SeatBeltGivesItsXpOnceAndDrivingWithoutItCostsXp()
    {
        var (hud, car) = CityLevel();
        Game.Tap("HUD", "onClickSeatBelt");
        Game.Wait(0.6f);
        Assert.True(WheelControllerGenericNew.curStatus.seatbelt);
        // The plus label joins the correct-belt message, " +", the belt XP and the XP suffix.
        // isFirstTime turning false marks that this reward has been given.
        Assert.Equal(Constants.msgBeltCor + " +" + Constants.beltXP + Constants.xp, hud.PlusXPLbl.text);
        Assert.False(WheelControllerGenericNew.isFirstTime);

        Game.Tap("HUD", "onClickSeatBelt");
        Game.Tap("HUD", "onPressAccelerateForward", "true");
        Game.Wait(0.6f);
        // Unbuckling and then accelerating counts exactly one mistake and shows the minus label,
        // built the same way with " -".
        Assert.Equal(1, UserPrefs.mistakes);
        Assert.Equal(Constants.msgBeltError + " -" + Constants.beltXP + Constants.xp, hud.MinusXPLbl.text);
    }
}
