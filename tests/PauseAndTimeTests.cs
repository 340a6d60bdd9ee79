/*
 * Drives level 4 through the pause menu and the out-of-time menu with simulated taps and timed
 * waits. After each step it checks the game state, Time.timeScale, whether the HUD is shown and
 * the HUD's time value. Each test starts from Game.Boot, and the taps must come in order, because
 * a menu can only be tapped while it is shown.
 */
using CarDerby2017;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PauseAndTimeTests
{
    [Fact]
    public void PauseFreezesTimeAndResumeRestartAndExitLeaveIt()
    {
        Game.Boot();
        Play.Level(4);
        Game.Wait(3);
        HUDMenuEventListner hud = Play.Manager.HUD.GetComponent<HUDMenuEventListner>();
        // Pausing is expected to set timeScale to zero, so the HUD time must not change during the
        // two-second wait below; that equality is what proves the clock froze.
        Game.Tap("HUD", "onClickPauseButton");
        Assert.Equal(GameManager.GameState.PAUSED, Game.State);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Manager.gamePaused);
        Assert.False(hud.gameObject.activeSelf);
        float clock = hud.time;
        Game.Wait(2);
        Assert.Equal(clock, hud.time);

        PauseMenuEventListner pause = Game.Menu<PauseMenuEventListner>();
        Game.Tap("Pause", "ToggleSound");
        Assert.False(UserPrefs.isSound);
        // Index 1 of each sprite pair is expected when sound is off and when steering is chosen,
        // and steering matches accelerometerFactor 0.
        Assert.Same(pause.soundSprite[1], pause.soundBtn.GetComponent<Image>().sprite);
        Game.Tap("Pause", "ChangeControlToSteer");
        Assert.Equal(0, UserPrefs.accelerometerFactor);
        Assert.Same(pause.steerSprite[1], pause.steerControl.GetComponent<Image>().sprite);

        Game.Tap("Pause", "onClickResume");
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
        Assert.Equal(1, Time.timeScale);
        Assert.True(hud.gameObject.activeSelf);
        Assert.False(Play.Manager.gamePaused);
        Game.Wait(1);
        // After resuming, one second of waiting should move the clock on by about a second; the
        // 0.9 bound leaves room for frame timing.
        Assert.True(hud.time > clock + 0.9f);

        Game.Tap("HUD", "onClickPauseButton");
        Game.Tap("Pause", "onClickRestart");
        Game.Wait(1.5f);
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
        // Restart reloads the level, so the HUD component is a new instance, not the one captured
        // earlier.
        Assert.NotSame(hud, Play.Manager.HUD.GetComponent<HUDMenuEventListner>());

        Game.Wait(7);
        Game.Tap("HUD", "onClickPauseButton");
        Game.Tap("Pause", "onClickExit");
        Assert.Equal(GameManager.GameState.MAINMENU, Game.State);
        Assert.Equal("MenusScene", Application.loadedLevelName);
        // Exit must put timeScale back to 1, or the menus scene would stay frozen from the pause.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BuyingTimeNeedsMoreCoinsThanItsPrice()
    {
        Game.Boot();
        Play.Level(4);
        HUDMenuEventListner hud = Play.Manager.HUD.GetComponent<HUDMenuEventListner>();
        // Forcing TIMEOVER directly saves waiting for the clock to run out.
        Game.Tap("GameManager", "ChangeState", "TIMEOVER");
        Assert.NotNull(Game.Menu<OutOfTimeEventListner>());
        Assert.False(hud.gameObject.activeSelf);

        UserPrefs.totalCoins = 150;
        // With exactly 150 coins the purchase is refused and both the coins and the state stay as
        // they were, so the price must be strictly exceeded.
        Game.Tap("OutOfTime", "btnFuel25Clicked");
        Assert.Equal(150, UserPrefs.totalCoins);
        Assert.Equal(GameManager.GameState.TIMEOVER, Game.State);

        UserPrefs.totalCoins = 151;
        float clock = hud.time;
        Game.Tap("OutOfTime", "btnFuel25Clicked");
        // 151 coins leave 1, so the extra time costs 150. The HUD time drops by 20 to whole-number
        // precision, for example 90 becomes 70, and play resumes.
        Assert.Equal(1, UserPrefs.totalCoins);
        Assert.Equal(clock - 20, hud.time, 0);
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
        Assert.True(hud.gameObject.activeSelf);
    }

    [Fact]
    public void OutOfTimeGoesHomeToTheVehicleMenuRestartsOrSkips()
    {
        Game.Boot();
        Play.Level(4);
        Game.Tap("GameManager", "ChangeState", "TIMEOVER");
        Game.Tap("OutOfTime", "btnSkipClicked");
        // Without an approved store purchase the skip fails, the level stays at 4 and the
        // time-over state holds.
        Assert.Equal("Purchase failed", Game.Menu<IAPResultHandler>().msg.text);
        Assert.Equal(GameManager.GameState.TIMEOVER, Game.State);
        Assert.Equal(4, UserPrefs.currentLevel);
        Game.Tap("IAPResult", "OnClickCross");
        // Only the next purchase is approved, so this second skip succeeds and moves the game to
        // level complete.
        StoreSdk.InAppStore.ApproveNextPurchaseForTest();
        Game.Tap("OutOfTime", "btnSkipClicked");
        Assert.Equal("Level skipped", Game.Menu<IAPResultHandler>().msg.text);
        Assert.Equal(GameManager.GameState.LEVELCOMPLETE, Game.State);
        Assert.NotNull(Game.Menu<LevelCompleteMenuLocalize>());

        Game.Tap("GameManager", "ChangeState", "TIMEOVER");
        Game.Tap("OutOfTime", "btnRestartClicked");
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
        Assert.Equal("Derby Arena", Application.loadedLevelName);

        Game.Wait(1);
        Game.Tap("GameManager", "ChangeState", "TIMEOVER");
        Game.Tap("OutOfTime", "btnHomeClicked");
        // Home leaves for the menus scene in the vehicle selection state, not the main menu.
        Assert.Equal(GameManager.GameState.VEHICLESELECTIONMENU, Game.State);
        Assert.Equal("MenusScene", Application.loadedLevelName);
        Assert.NotNull(Game.Menu<MultiplayerVehicleMenuManager>());
    }
}
