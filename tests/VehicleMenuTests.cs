/*
 * Checks the vehicle selection menu. It covers cycling cars with wrap-around and the labels that
 * follow, buying a car first with too few coins and then with enough, and buying upgrades up to
 * their cap and finding them on the car in the level. OpenVehicleMenu boots the game, opens the
 * menu and returns its manager, so each test starts fresh.
 */
using CarDerby2017;
using UnityEngine;
using Xunit;

public class VehicleMenuTests
{
    static MultiplayerVehicleMenuManager OpenVehicleMenu()
    {
        Game.Boot();
        return Play.VehicleMenu();
    }

    [Fact]
    public void CarsWrapAndTheirStatsNameAndPriceFollow()
    {
        MultiplayerVehicleMenuManager menu = OpenVehicleMenu();
        Game.Tap("VehicleSelection", "PreviousVehicle");
        // PreviousVehicle from the first car wraps to the last one; currentVehicle is one-based,
        // so vehicle 8 shows vehicles[7].
        Assert.Equal(8, UserPrefs.currentVehicle);
        Assert.True(menu.vehicles[7].vehicle.activeSelf);
        Assert.False(menu.vehicles[0].vehicle.activeSelf);
        Assert.Equal(menu.stats[7].name, menu.carlabel.text);
        Assert.Equal(menu.stats[7].price.ToString(), menu.priceLabel.text);
        Assert.True(menu.lockedPanel.activeSelf);
        // The engine bar fill is top speed times 0.0105; for example, a top speed of 80 gives
        // 0.84, checked to four places.
        Assert.Equal(0.01f * 1.05f * menu.stats[7].topspeed, menu.engineBar.fillAmount, 4);

        Game.Tap("VehicleSelection", "NextVehicle");
        // NextVehicle from the last car wraps back to the first, which is unlocked, so the Play
        // button shows and the lock panel hides.
        Assert.Equal(1, UserPrefs.currentVehicle);
        Assert.True(menu.playBtn.activeSelf);
        Assert.False(menu.lockedPanel.activeSelf);
    }

    [Fact]
    public void BuyingACarWithoutEnoughCoinsShowsTheShortfallAndWithEnoughUnlocksIt()
    {
        OpenVehicleMenu();
        Game.Tap("VehicleSelection", "NextVehicle");
        UserPrefs.totalCoins = 400;
        Game.Tap("VehicleSelection", "Play");
        Assert.Equal(GameManager.GameState.OUTOFCOINS, Game.State);
        // 400 coins with 600 still needed means the second car costs 1000.
        Assert.Equal("You need 600 more coins. \n Buy more?", Game.Menu<LevelBuyCoinListener>().msgLabel.text);
        Game.Tap("LevelBuyCoin", "NoBtnOnBuyCoin");
        Assert.Equal(GameManager.GameState.VEHICLESELECTIONMENU, Game.State);

        Game.Tap("VehicleSelection", "FreeCoins");
        Game.Tap("VehicleSelection", "FreeCoins");
        // Two FreeCoins taps add 500 each, taking 400 to 1400.
        Assert.Equal(1400, UserPrefs.totalCoins);
        Game.Tap("VehicleSelection", "Play");
        Assert.Equal(GameManager.GameState.VEHICLEUNLOCK, Game.State);
        Assert.Equal(Constants.POPUP_MESSAGE, Game.Menu<VehicleUpgradeMenuListener>().msgLabel.text);
        Game.Tap("VehicleUpgrade", "Yes");

        // The purchase leaves 1400 - 1000 = 400, and the unlock is written to prefs as a
        // comma-separated string with True at index 1.
        Assert.Equal(400, UserPrefs.totalCoins);
        Assert.True(UserPrefs.vehicleUnlockArray[1]);
        Assert.Equal("True", PlayerPrefs.GetString("vehicleUnlockArray").Split(',')[1]);
        Assert.Equal(GameManager.GameState.VEHICLESELECTIONMENU, Game.State);
        Assert.True(Game.Menu<MultiplayerVehicleMenuManager>().playBtn.activeSelf);
    }

    [Fact]
    public void UpgradesTakeTheirPriceStopAtLevelFourAndReachTheCarInTheLevel()
    {
        MultiplayerVehicleMenuManager menu = OpenVehicleMenu();
        UserPrefs.totalCoins = 5000;
        for (int i = 0; i < 3; i++)
        {
            Game.Tap("VehicleSelection", "UpgradeEngine");
            Assert.Equal(GameManager.GameState.CONFIRMENGINEUPGRADE, Game.State);
            Game.Tap("VehicleUpgrade", "Yes");
        }
        // The three engine upgrades cost 300, 600 and 900, for levels 2, 3 and 4, leaving 3200 of
        // the 5000.
        Assert.Equal(5000 - 300 - 600 - 900, UserPrefs.totalCoins);
        Assert.Equal(4, VehicleManager.vehicleArray[0].engineCurrentUpgradeLevel);
        Assert.Equal(4, PlayerPrefs.GetInt("Vehicle0Engine"));
        // At level 4 the upgrade button hides, and a further tap stays in the vehicle menu with no
        // confirmation.
        Assert.False(Game.Menu<MultiplayerVehicleMenuManager>().EngineUpgradeButton.activeSelf);
        Game.Tap("VehicleSelection", "UpgradeEngine");
        Assert.Equal(GameManager.GameState.VEHICLESELECTIONMENU, Game.State);

        Game.Tap("VehicleSelection", "UpgradeSteer");
        Game.Tap("VehicleUpgrade", "Yes");
        Game.Tap("VehicleSelection", "UpgradeBrakes");
        Game.Tap("VehicleUpgrade", "No");
        Assert.Equal(2, VehicleManager.vehicleArray[0].handlingCurrentUpgradeLevel);
        // Answering No leaves the brakes at level 1.
        Assert.Equal(1, VehicleManager.vehicleArray[0].brakeCurrentUpgradeLevel);

        // The base values come from the Rover prefab, so the in-level check measures only the
        // change after the upgrades.
        float basePower = ((GameObject)Resources.Load("Cars/Rover")).GetComponent<VehicleControl>().carSetting.carPower;
        float baseBrake = ((GameObject)Resources.Load("Cars/Rover")).GetComponent<VehicleControl>().carSetting.brakePower;
        Game.Tap("VehicleSelection", "Play");
        Game.Wait(1.5f);
        VehicleControl car = ManagerOperations.instance.carAccounts.cars[0].carController.VC;
        Assert.Equal(basePower + 100, car.carSetting.carPower);
        // In the level the car's power is 100 above the prefab's and its brake power 3000 above,
        // showing that the menu's changes reach the spawned car.
        Assert.Equal(baseBrake + 3000, car.carSetting.brakePower);
    }
}
