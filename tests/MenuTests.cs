/*
 * Checks the menu scene: each manager made once on start and kept single when the scene loads
 * again, saved preferences surviving a second boot, the settings panel's sound, control, graphics,
 * privacy and shop buttons, and level selection with its locked buttons, popups, paging, shop and
 * back. Each test boots a fresh player. The GameManager state tells which menu is open, and
 * buttons are found by object name through PlayerHost.
 */
using System;
using System.IO;
using System.Linq;
using CarDerby2017;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartMakesEachManagerOnceLoadsTheSavesAndOpensTheMainMenu()
    {
        Game.Boot();
        UserPrefs.totalCoins = 1234;
        UserPrefs.accelerometerFactor = 1;
        UserPrefs.Save();
        // Values saved under the first boot must be read back by a second boot that keeps the same
        // save folder.
        Game.Boot(keepSaves: true);

        // Booting twice must still leave exactly one of each manager.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SoundManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GAManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AdsManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MenuManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SubMenusManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<VehicleManager>());
        Assert.Equal(1234, UserPrefs.totalCoins);
        Assert.Equal(1, UserPrefs.accelerometerFactor);
        Assert.Equal(GameManager.GameState.MAINMENU, Game.State);
        Assert.True(PlayerHost.Find("MainMenu"));
    }

    [Fact]
    public void ReturningToTheMenuSceneDestroysTheSecondCopiesOfTheManagers()
    {
        Game.Boot();
        // Loading MenusScene again makes second copies of the managers, which must be destroyed.
        // The static vehicleArray stays the same array as the surviving VehicleManager's
        // multiplayerVehicleArray.
        Application.LoadLevel("MenusScene");
        Game.Wait(0.1f);

        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<VehicleManager>());
        Assert.Same(VehicleManager.vehicleArray, UnityEngine.Object.FindObjectOfType<VehicleManager>().multiplayerVehicleArray);
    }

    [Fact]
    public void SettingsSwitchSoundControlsAndGraphicsAndSaveThem()
    {
        Game.Boot();
        Game.Tap("Settings", "OnClick");
        LevelSettingsMenuEventListner settings = Game.Menu<LevelSettingsMenuEventListner>();
        AudioSource music = SingeltonBase<SoundManager>.Instance.GetComponent<AudioSource>();

        Game.Tap("SettingsPanel", "ToggleSound");
        Assert.False(UserPrefs.isSound);
        Assert.True(music.mute);
        // soundSprite[0] shows sound off and [1] on. The default of 1 in GetInt shows that a 0 was
        // really saved under isSound.
        Assert.Same(settings.soundSprite[0], settings.soundBtn.GetComponent<Image>().sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("isSound", 1));
        Game.Tap("SettingsPanel", "ToggleSound");
        Assert.False(music.mute);
        Assert.Same(settings.soundSprite[1], settings.soundBtn.GetComponent<Image>().sprite);

        Game.Tap("SettingsPanel", "ChangeControlToSteer");
        // The default of -1 shows that Steer saved 0 to accelerometerFactor; Tilt is 1 and Touch
        // 2, and only the chosen control's button gets its sprite at index 1.
        Assert.Equal(0, PlayerPrefs.GetInt("accelerometerFactor", -1));
        Game.Tap("SettingsPanel", "ChangeControlToTilt");
        Assert.Equal(1, UserPrefs.accelerometerFactor);
        Assert.Same(settings.tiltSprite[1], settings.tiltControl.GetComponent<Image>().sprite);
        Assert.Same(settings.steerSprite[0], settings.steerControl.GetComponent<Image>().sprite);
        Assert.Same(settings.touchSprite[0], settings.touchControl.GetComponent<Image>().sprite);
        Game.Tap("SettingsPanel", "ChangeControlToTouch");
        Assert.Equal(2, UserPrefs.accelerometerFactor);
        Assert.Same(settings.touchSprite[1], settings.touchControl.GetComponent<Image>().sprite);

        // Low resolution saves 2 and medium saves 1.
        Game.Tap("SettingsPanel", "ChangeRestoLow");
        Assert.Equal(2, UserPrefs.resolution);
        Game.Tap("SettingsPanel", "ChangeRestoMed");
        Assert.Equal(1, UserPrefs.resolution);

        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured around the privacy tap, where opening the link appears as an
        // "OpenURL http" line; the earlier writer is put back before asserting.
        Console.SetOut(log);
        Game.Tap("SettingsPanel", "OpenPrivacyPolicy");
        Console.SetOut(console);
        Assert.Contains("OpenURL http", log.ToString());

        Game.Tap("SettingsPanel", "ShowShopMenu");
        Assert.Equal(GameManager.GameState.STORE, Game.State);
        // Back from the store returns to the menu the store was opened from: the main menu here,
        // level selection in the paging test.
        Game.Tap("Store", "BackBtn");
        Assert.Equal(GameManager.GameState.MAINMENU, Game.State);
    }

    [Fact]
    public void LevelButtonsShowLocksAndSendLockedLevelsToTheirPopups()
    {
        Game.Boot();
        // With five levels unlocked and level 2 current, button 2 shows the selected image, 5 the
        // unselected one and 6 the locked one.
        UserPrefs.unlockLevelsArrays[0] = 5;
        UserPrefs.currentLevel = 2;
        Game.Tap("Play", "OnClick");
        Assert.Equal(GameManager.GameState.EPISODEMENU, Game.State);
        LevelSelectionMenuListnerNew Button(string name) => PlayerHost.Find(name).GetComponent<LevelSelectionMenuListnerNew>();

        Assert.Same(Button("2").selectedButtonImage, Button("2").buttonImage.sprite);
        Assert.Same(Button("5").unselectedButtonImage, Button("5").buttonImage.sprite);
        Assert.Same(Button("6").lockedButtonImage, Button("6").buttonImage.sprite);

        // The first locked level, 6, opens the unlock popup, while level 7, one further on, opens
        // the not-unlocked popup.
        Game.Tap("6", "OnClick");
        Assert.Equal(GameManager.GameState.LOCKEDLEVELUNLOCK, Game.State);
        Game.Tap("LevelLocked", "OnClickCross");
        Assert.Equal(GameManager.GameState.EPISODEMENU, Game.State);
        Game.Tap("7", "OnClick");
        Assert.Equal(GameManager.GameState.LEVELNOTUNLOCKED, Game.State);
        Game.Tap("LevelLocked", "OnClickCross");

        // Tapping an unlocked level makes it current and opens vehicle selection.
        Game.Tap("4", "OnClick");
        Assert.Equal(4, UserPrefs.currentLevel);
        Assert.Equal(GameManager.GameState.VEHICLESELECTIONMENU, Game.State);
    }

    [Fact]
    public void LevelPagesWrapAndBackAndShopLeaveTheMenu()
    {
        Game.Boot();
        Game.Tap("Play", "OnClick");
        LevelSelectionMenuManager menu = Game.Menu<LevelSelectionMenuManager>();
        Assert.True(menu.panels[0].activeSelf);

        // Paging left from the first panel wraps round to panels[2], and paging right from there
        // wraps back to panels[0].
        Game.Tap("LevelSelection", "LeftPanel");
        Assert.True(menu.panels[2].activeSelf);
        Assert.False(menu.panels[0].activeSelf);
        Game.Tap("LevelSelection", "RightPanel");
        Assert.True(menu.panels[0].activeSelf);

        Game.Tap("LevelSelection", "Shop");
        Assert.Equal(GameManager.GameState.STORE, Game.State);
        Game.Tap("Store", "BackBtn");
        Assert.Equal(GameManager.GameState.EPISODEMENU, Game.State);
        Game.Tap("LevelSelection", "Back");
        Assert.Equal(GameManager.GameState.MAINMENU, Game.State);
    }
}
