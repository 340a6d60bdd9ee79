/*
 * Follows each way a level can end, through its menus: completing it with every enemy down, with
 * the reward, stars and unlock; the continue, retry and home buttons; the last level's episode
 * unlock; and a crash by the player's death, with revive, retry and continue. Constants.curHealth
 * is set before DefeatEnemies to steer the star count. Taps on the LevelComplete or LevelCrash
 * panels are followed by waits long enough for a scene to load.
 */
using System.Linq;
using CarDerby2017;
using UnityEngine;
using Xunit;

public class LevelEndTests
{
    [Fact]
    public void NoEnemyLeftCompletesTheLevelPaysAndUnlocksTheNext()
    {
        Game.Boot();
        Play.Level(4);
        Game.Wait(3);
        // At 50 health level 4 earns 2 stars, stored at index 3; at 100 it earns 3, as the next
        // test shows.
        Constants.curHealth = 50;
        Play.DefeatEnemies();
        Assert.Equal(GameManager.GameState.LEVELCOMPLETE, Game.State);
        LevelCompleteMenuLocalize panel = Game.Menu<LevelCompleteMenuLocalize>();
        // The cash the panel shows must equal the saved total.
        Assert.Equal(int.Parse(panel.totalCash.text), UserPrefs.totalCoins);
        Assert.True(UserPrefs.totalCoins >= Constants.LEVELCOMPLETEREWARD[2] + 300);
        Assert.Equal(2, UserPrefs.starsAgainstLevel[3]);
        Assert.False(Play.Manager.HUD.activeSelf);

        // Continue moves currentLevel and the unlock to 5 at once; the 2.5 s wait covers loading
        // level 5's scene, Wirepool_01.
        Game.Tap("LevelComplete", "bttnContinueClicked");
        Assert.Equal(5, UserPrefs.currentLevel);
        Assert.Equal(5, UserPrefs.unlockLevelsArrays[0]);
        Game.Wait(2.5f);
        Assert.Equal("Wirepool_01", Application.loadedLevelName);
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
        Assert.True(Play.Manager.levelPlaying);
    }

    [Fact]
    public void CompletingGoesHomeOrRetriesAndARetryNeverLowersTheStars()
    {
        Game.Boot();
        Play.Level(4);
        Game.Wait(3);
        Constants.curHealth = 100;
        Play.DefeatEnemies();
        Assert.Equal(3, UserPrefs.starsAgainstLevel[3]);
        Game.Tap("LevelComplete", "bttnRetry");
        Game.Wait(2.5f);
        Assert.Equal(4, UserPrefs.currentLevel);
        Assert.Equal("Derby Arena", Application.loadedLevelName);
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);

        Game.Wait(6);
        // A later win with only 10 health keeps the stored 3 stars.
        Constants.curHealth = 10;
        Play.DefeatEnemies();
        Assert.Equal(3, UserPrefs.starsAgainstLevel[3]);
        Game.Tap("LevelComplete", "bttnHomeClicked");
        Assert.Equal(GameManager.GameState.MAINMENU, Game.State);
        Assert.Equal("MenusScene", Application.loadedLevelName);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("MainMenu"));
        // The unlock to 5 from the first win is still in place after going home.
        Assert.Equal(5, UserPrefs.unlockLevelsArrays[0]);
    }

    [Fact]
    public void TheLastLevelUnlocksTheNextEpisodeInsteadOfALevel()
    {
        Game.Boot();
        GameObject holder = new GameObject("Panel");
        // The panel is added to an inactive object, so Unity does not run its Awake or Start, and
        // nextLevel can be called on its own.
        holder.SetActive(false);
        LevelCompleteMenuLocalize panel = holder.AddComponent<LevelCompleteMenuLocalize>();
        UserPrefs.currentLevel = 20;
        UserPrefs.unlockLevelsArrays[0] = 20;
        // At level 20 nextLevel leaves both level and unlock at 20 and unlocks episode 2 instead.
        panel.nextLevel();
        Assert.Equal(20, UserPrefs.currentLevel);
        Assert.Equal(20, UserPrefs.unlockLevelsArrays[0]);
        Assert.True(UserPrefs.isNewEpisodeUnlocked);
        Assert.Equal(2, UserPrefs.unlockedEpisodeNumber);

        UserPrefs.currentLevel = 7;
        UserPrefs.unlockLevelsArrays[0] = 12;
        // From level 7 with 12 unlocked, it advances to 8 and leaves the higher unlock as it is.
        panel.nextLevel();
        Assert.Equal(8, UserPrefs.currentLevel);
        Assert.Equal(12, UserPrefs.unlockLevelsArrays[0]);
    }

    [Fact]
    public void ThePlayerKilledCrashesTheLevelAndRevivingBringsHimAndTheHudBack()
    {
        Game.Boot();
        Play.Level(4);
        Game.Wait(3);
        CarStatus wreck = Play.Manager.carAccounts.cars.First(c => !c.occupied);
        // Two 1000-damage hits destroy a free car, which must still be dead after the revive.
        for (int hit = 0; hit < 2; hit++)
            wreck.carHealth.TakeDamage(1000, true);
        PersonController first = Play.Player;
        first.TakeDamage(1000);
        Game.Wait(2.2f);
        // Killing the player crashes the level and opens the crash menu within 2.2 s.
        Assert.Equal(GameManager.GameState.CRASHED, Game.State);
        Assert.NotNull(Game.Menu<LevelCrashMenuLocalize>());

        Game.Tap("LevelCrash", "btnRevive");
        Game.Wait(1.5f);
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
        Assert.Null(Game.Menu<LevelCrashMenuLocalize>());
        Assert.True(Play.Manager.HUD.activeSelf);
        Assert.True(Play.Player);
        // Revive makes a new player object rather than reusing the dead one, and the crash menu is
        // gone.
        Assert.NotSame(first, Play.Player);
        Assert.True(Play.Manager.levelPlaying);
        Assert.False(Play.Manager.carAccounts.cars[wreck.carID].IsAlive());
    }

    [Fact]
    public void CrashContinueGoesToTheMainMenuAndRetryReloads()
    {
        Game.Boot();
        Play.Level(4);
        Game.Wait(3);
        Play.Player.TakeDamage(1000);
        Game.Wait(2.2f);
        Game.Tap("LevelCrash", "bttnRetry");
        Game.Wait(2.5f);
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
        // Retry from the crash reloads Derby Arena into gameplay; the 4 s wait comes before the
        // player is killed a second time.
        Assert.Equal("Derby Arena", Application.loadedLevelName);

        Game.Wait(4);
        Play.Player.TakeDamage(1000);
        Game.Wait(2.2f);
        Game.Tap("LevelCrash", "bttnContinue");
        // Continue from the crash goes straight to the main menu scene.
        Assert.Equal(GameManager.GameState.MAINMENU, Game.State);
        Assert.Equal("MenusScene", Application.loadedLevelName);
    }
}
