/*
 * Checks store flows: the store's labels and restore, paid unlocking of all levels, the buy-coin
 * and out-of-coins popups over the vehicle menu, the no-internet popup and the loading screen's
 * handling of music. A purchase is expected to fail unless
 * StoreSdk.InAppStore.ApproveNextPurchaseForTest is called first, so each test can check both the
 * refused and the approved path. After each popup closes, the tests check which state and which
 * menu have come back.
 */
using CarDerby2017;
using UnityEngine;
using Xunit;

public class StoreAndPopupTests
{
    [Fact]
    public void StoreShowsThePacksAndBalanceAndRestoreFindsNothing()
    {
        Game.Boot();
        UserPrefs.totalCoins = 777;
        Game.Tap("Shop", "OnClick");
        StoreMenuEventListner store = Game.Menu<StoreMenuEventListner>();
        Assert.Equal("777", store.coinslbl.text);
        // Pack prices and coin amounts are expected as formatted text, with a dollar sign and a
        // thousands separator.
        Assert.Equal("$ 0.99", store.arrayOfCoins[0].packageAmountlbl.text);
        Assert.Equal("120,000", store.arrayOfCoins[4].PackageCoinslbl.text);

        Game.Tap("Store", "restore");
        Assert.Equal("Nothing to restore", Game.Menu<IAPResultHandler>().msg.text);
        Game.Tap("IAPResult", "OnClickCross");
        Assert.Null(Game.Menu<IAPResultHandler>());
        // A restore that finds nothing must leave the balance unchanged.
        Assert.Equal(777, UserPrefs.totalCoins);
    }

    [Fact]
    public void UnlockingAllLevelsUnpaidKeepsThemLockedPaidOpensThemAndEitherReturnsToTheLevels()
    {
        Game.Boot();
        Game.Tap("Play", "OnClick");
        // Even after UnlockAllLevelsResult is called with true, the unpaid attempt below leaves
        // only level 1 open, so the result call alone does not open the levels.
        Game.Tap("GameManager", "UnlockAllLevelsResult", "true");
        Game.Tap("LevelSelection", "UnlockAllLevels");
        Assert.Equal("Purchase failed", Game.Menu<IAPResultHandler>().msg.text);
        Assert.Equal(GameManager.GameState.EPISODEMENU, Game.State);
        Assert.Equal(1, UserPrefs.unlockLevelsArrays[0]);
        // After the failed purchase, level 2's button still shows the locked sprite.
        Assert.Same(PlayerHost.Find("2").GetComponent<LevelSelectionMenuListnerNew>().lockedButtonImage, PlayerHost.Find("2").GetComponent<LevelSelectionMenuListnerNew>().buttonImage.sprite);
        Game.Tap("IAPResult", "OnClickCross");

        StoreSdk.InAppStore.ApproveNextPurchaseForTest();
        Game.Tap("LevelSelection", "UnlockAllLevels");
        Assert.Equal("All levels unlocked", Game.Menu<IAPResultHandler>().msg.text);
        Assert.Equal(GameManager.GameState.EPISODEMENU, Game.State);
        // Each of the three episodes ends with all 20 levels open.
        Assert.Equal(new[] { 20, 20, 20 }, UserPrefs.unlockLevelsArrays);
        Assert.Equal("unselected", PlayerHost.Find("20").GetComponent<LevelSelectionMenuListnerNew>().buttonImage.sprite.name);
    }

    [Fact]
    public void BuyCoinYesOpensTheStoreOverTheVehicleMenuAndBackRebuildsIt()
    {
        Game.Boot();
        Play.VehicleMenu();
        Game.Tap("VehicleSelection", "NextVehicle");
        Game.Tap("VehicleSelection", "Play");
        // The second car is locked and the coins are too few, so Play brings up the buy-coin
        // popup.
        Game.Tap("LevelBuyCoin", "YesBtnOnBuyCoinClicked");
        Assert.Equal(GameManager.GameState.STORE, Game.State);
        Assert.Equal(GameManager.GameState.VEHICLESELECTIONMENU, SingeltonBase<GameManager>.Instance.GetPreviousGameState());
        // The vehicle menu is gone while the store shows and is built again on Back, with
        // VEHICLESELECTIONMENU kept as the previous state to return to.
        Assert.Null(Game.Menu<MultiplayerVehicleMenuManager>());
        Game.Tap("Store", "BackBtn");
        Assert.Equal(GameManager.GameState.VEHICLESELECTIONMENU, Game.State);
        Assert.NotNull(Game.Menu<MultiplayerVehicleMenuManager>());
    }

    [Fact]
    public void OutOfCoinsPopupGoesHomeBackOrToTheStore()
    {
        Game.Boot();
        Play.VehicleMenu();
        Game.Tap("VehicleSelection", "UpgradeEngine");
        // The first engine upgrade costs 300 and the booted balance is zero, so the shortfall is
        // the whole 300 and the engine stays at level 1.
        Assert.Equal("You need 300 more coins. \n Buy more?", Game.Menu<LevelBuyCoinListener>().msgLabel.text);
        Assert.Equal(1, VehicleManager.vehicleArray[0].engineCurrentUpgradeLevel);
        Game.Tap("LevelBuyCoin", "StoreButton");
        Assert.Equal(GameManager.GameState.STORE, Game.State);
        Game.Tap("Store", "BackBtn");
        Assert.Equal(GameManager.GameState.VEHICLESELECTIONMENU, Game.State);

        Game.Tap("VehicleSelection", "UpgradeEngine");
        Game.Tap("LevelBuyCoin", "No");
        Assert.Equal(GameManager.GameState.VEHICLESELECTIONMENU, Game.State);

        Game.Tap("VehicleSelection", "UpgradeEngine");
        // Home goes to the main menu of MenusScene, and the short wait lets the scene settle
        // before the MainMenu objects are counted.
        Game.Tap("LevelBuyCoin", "HomeButton");
        Assert.Equal(GameManager.GameState.MAINMENU, Game.State);
        Assert.Equal("MenusScene", Application.loadedLevelName);
        Game.Wait(0.1f);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("MainMenu"));
        Game.Tap("Play", "OnClick");
        Assert.Equal(GameManager.GameState.EPISODEMENU, Game.State);
    }

    [Fact]
    public void NoInternetPopupClosesAndReleasesTheVehicleMenu()
    {
        Game.Boot();
        Play.VehicleMenu();
        // Online mode is restored in finally, so a failing tap cannot leave later tests offline.
        AdsSdk.Advertisement.isOnline = false;
        try
        {
            Game.Tap("VehicleSelection", "FreeCoins");
        }
        finally
        {
            AdsSdk.Advertisement.isOnline = true;
        }
        Assert.Equal(0, UserPrefs.totalCoins);
        // No coins are granted offline. The first collider is enabled while the popup shows, and
        // closing the popup with No disables it.
        Assert.True(Game.Menu<MultiplayerVehicleMenuManager>().colliders[0].enabled);
        Game.Tap("NoInternet", "No");
        Assert.Null(Game.Menu<NoIntenetConnection>());
        Assert.False(Game.Menu<MultiplayerVehicleMenuManager>().colliders[0].enabled);
    }

    [Fact]
    public void LoadingMutesLoadsTheLevelsSceneEntersGameplayAndRestoresTheMusic()
    {
        Game.Boot();
        UserPrefs.currentLevel = 3;
        UserPrefs.unlockLevelsArrays[0] = 3;
        Game.Tap("Play", "OnClick");
        Game.Tap("3", "OnClick");
        Game.Tap("VehicleSelection", "Play");
        Assert.Equal(GameManager.GameState.LOADING, Game.State);
        Game.Wait(0.1f);
        Assert.NotNull(Game.Menu<LoadingMenuEventListner>());
        // During loading the music source is muted and isMusic is cleared.
        Assert.True(SingeltonBase<SoundManager>.Instance.GetComponent<AudioSource>().mute);
        Assert.False(UserPrefs.isMusic);

        Game.Wait(1.1f);
        // A little over a second later the level 3 scene is loaded, gameplay has started and the
        // music is back.
        Assert.Equal("Whirlpool Scene", Application.loadedLevelName);
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
        Assert.Null(Game.Menu<LoadingMenuEventListner>());
        Assert.False(SingeltonBase<SoundManager>.Instance.GetComponent<AudioSource>().mute);
        Assert.True(UserPrefs.isMusic);
    }
}
