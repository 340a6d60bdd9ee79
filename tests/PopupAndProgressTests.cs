/*
 * Checks the popups that follow progress events: a car unlock, a new episode and the enjoy prompt
 * after a level. It also checks that saved progress comes back after a reboot with keepSaves. Each
 * test walks the menus by tapping named objects in order. It then checks the game state, which
 * popups Game.Menu finds and the UserPrefs fields they change.
 */
using CarDerby2017;
using UnityEngine;
using Xunit;

public class PopupAndProgressTests
{
    [Fact]
    public void UnlockingACarShowsItsPopupWhichClosesBackToTheVehicleMenu()
    {
        Game.Boot();
        UserPrefs.totalCoins = 5000;
        Play.VehicleMenu();
        Game.Tap("VehicleSelection", "NextVehicle");
        // The second car is still locked, so Play leads to the unlock confirmation, and the 5000
        // coins make sure the purchase goes through.
        Game.Tap("VehicleSelection", "Play");
        Game.Tap("VehicleUpgrade", "Yes");
        Assert.NotNull(Game.Menu<NewVehicleUnlockedListner>());
        Game.Tap("NewVehicleUnlocked", "OnClickCross");
        Assert.Null(Game.Menu<NewVehicleUnlockedListner>());
        Assert.Equal(GameManager.GameState.VEHICLESELECTIONMENU, Game.State);
        Assert.True(Game.Menu<MultiplayerVehicleMenuManager>().playBtn.activeSelf);
    }

    [Fact]
    public void ANewEpisodeShowsItsPopupAndOkUnlocksItOnTheCarouselAndCloses()
    {
        Game.Boot();
        // The inactive Panel gives LevelCompleteMenuLocalize a host object, so nextLevel can be
        // called without playing level 20.
        GameObject panel = new GameObject("Panel");
        panel.SetActive(false);
        UserPrefs.currentLevel = 20;
        UserPrefs.unlockLevelsArrays[0] = 20;
        // Current level 20, with 20 levels open in the first episode, is set up so that finishing
        // it opens the next episode.
        panel.AddComponent<LevelCompleteMenuLocalize>().nextLevel();
        Game.Tap("Play", "OnClick");
        CarouselEventListenerNew carousel = Game.Menu<CarouselEventListenerNew>();
        // Episode index 1 stays shown as locked until Ok is tapped on the popup.
        Assert.True(carousel.episodeLockedOverlays[1].activeSelf);
        Game.Tap("Ok", "OnClick");
        Assert.True(UserPrefs.episodeUnlockArray[1]);
        Assert.False(carousel.episodeLockedOverlays[1].activeSelf);
        // Only the newly opened episode loses its overlay; episode index 2 stays locked.
        Assert.True(carousel.episodeLockedOverlays[2].activeSelf);
        Assert.Null(Game.Menu<NewEpisodeUnlocked>());
        Assert.Equal(GameManager.GameState.EPISODEMENU, Game.State);

        Game.Tap("LevelSelection", "Back");
        UserPrefs.isNewEpisodeUnlocked = true;
        // The flags are set directly to raise the popup for episode number 3, and it lands on
        // array index 2, so the number is one-based.
        UserPrefs.unlockedEpisodeNumber = 3;
        Game.Tap("Play", "OnClick");
        Game.Tap("Ok", "OnClick");
        Assert.True(UserPrefs.episodeUnlockArray[2]);
        Assert.False(Game.Menu<CarouselEventListenerNew>().episodeLockedOverlays[2].activeSelf);
    }

    [Fact]
    public void AfterALevelTheEnjoyPopupAsksUntilNoIsAnswered()
    {
        Game.Boot();
        Play.Level(4);
        Game.Wait(3);
        Game.Tap("HUD", "onClickPauseButton");
        Game.Tap("Pause", "onClickExit");
        Assert.NotNull(Game.Menu<LevelEnjoyMenuEventListner>());
        Game.Tap("LevelEnjoy", "onClickYes");
        // Yes passes through the rate-us state and then returns to the main menu, so RATEUS is
        // left as the previous state.
        Assert.Equal(GameManager.GameState.RATEUS, SingeltonBase<GameManager>.Instance.GetPreviousGameState());
        Assert.Equal(GameManager.GameState.MAINMENU, Game.State);
        Assert.Null(Game.Menu<LevelEnjoyMenuEventListner>());

        Game.Tap("Play", "OnClick");
        // Replaying level 4 brings the prompt back, because Yes does not stop it; the test expects
        // only No to set RateUsNeverClicked.
        Game.Tap("4", "OnClick");
        Game.Tap("VehicleSelection", "Play");
        Game.Wait(6);
        Game.Tap("HUD", "onClickPauseButton");
        Game.Tap("Pause", "onClickExit");
        Game.Tap("LevelEnjoy", "onClickNo");
        Assert.True(UserPrefs.RateUsNeverClicked);
        Assert.Equal(GameManager.GameState.MAINMENU, Game.State);
        Assert.Null(Game.Menu<LevelEnjoyMenuEventListner>());
        // Exactly one MainMenu object must remain, so closing the popup must not stack a second
        // main menu.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("MainMenu"));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Game.Boot();
        UserPrefs.totalCoins = 5000;
        Game.Tap("Settings", "OnClick");
        Game.Tap("SettingsPanel", "ChangeControlToTilt");
        Game.Tap("SettingsPanel", "ToggleSound");
        Play.VehicleMenu();
        Game.Tap("VehicleSelection", "NextVehicle");
        Game.Tap("VehicleSelection", "Play");
        Game.Tap("VehicleUpgrade", "Yes");
        Game.Tap("NewVehicleUnlocked", "OnClickCross");
        Game.Tap("VehicleSelection", "UpgradeEngine");
        Game.Tap("VehicleUpgrade", "Yes");
        UserPrefs.unlockLevelsArrays[0] = 7;
        UserPrefs.starsAgainstLevel[2] = 3;
        UserPrefs.episodeUnlockArray[1] = true;
        // Save runs before the reboot, and keepSaves then reloads from the stored prefs instead of
        // starting fresh.
        UserPrefs.Save();
        int coins = UserPrefs.totalCoins;

        Game.Boot(keepSaves: true);
        Assert.Equal(coins, UserPrefs.totalCoins);
        // Tilt control is stored as accelerometerFactor 1, the opposite of steer's 0.
        Assert.Equal(1, UserPrefs.accelerometerFactor);
        Assert.False(UserPrefs.isSound);
        Assert.True(SingeltonBase<SoundManager>.Instance.buttonClickSound.mute);
        Assert.True(UserPrefs.vehicleUnlockArray[1]);
        // currentVehicle is one-based: the second car, at index 1 in the arrays, is vehicle 2.
        Assert.Equal(2, UserPrefs.currentVehicle);
        // One engine upgrade from the starting level 1 gives level 2.
        Assert.Equal(2, VehicleManager.vehicleArray[1].engineCurrentUpgradeLevel);
        Assert.Equal(7, UserPrefs.unlockLevelsArrays[0]);
        Assert.Equal(3, UserPrefs.starsAgainstLevel[2]);
        Assert.True(UserPrefs.episodeUnlockArray[1]);
    }
}
