/*
 * Runs the out-of-time popup. While it is open, the HUD is hidden, the background shown and sound
 * muted. Its buttons offer coin-bought time boosts, home, restart and skip. Muting done here is
 * marked with isAudioDisabled, so the boost, home and restart buttons turn sound back on only when
 * this popup turned it off; Skip leaves it muted. OnDestroy re-enables the HUD.
 */
using UnityEngine;

public class OutOfTimeEventListner : MonoBehaviour
{
    void OnDestroy()
    {
        SubMenusManager.Instance.EnableHud();
    }

    void Start()
    {
        SubMenusManager.Instance.DisableHud();
        // On the last level of an episode the popup deactivates itself, but the rest of Start
        // still runs. For example, with 10 levels per episode, level 10 gives 11 > 10 and hides
        // it.
        if ((UserPrefs.currentLevel + 1) > UserPrefs.LevelsPerEpisode)
        {
            NGUITools.SetActive(this.gameObject, false);
        }
        SubMenusManager.Instance.EnableBackground();
        // Only sound that was on gets muted and flagged, so a player who had sound off keeps it
        // off after any button.
        if (UserPrefs.isSound)
        {

            UserPrefs.isSound = false;
            UserPrefs.isAudioDisabled = true;
        }


    }

    public void btnFuel25Clicked()
    {
        // Each boost passes a coin price and an amount for AddTime: 150 for 20, 300 for 50, 500
        // for 90. Sound is restored below even when the purchase is refused.
        purchaseFuel(150, 20);
        if (UserPrefs.isAudioDisabled)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }
    }

    public void btnFuel50Clicked()
    {
        purchaseFuel(300, 50);
        if (UserPrefs.isAudioDisabled)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }
    }

    public void btnFuel75Clicked()
    {
        purchaseFuel(500, 90);
        if (UserPrefs.isAudioDisabled)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }
    }

    public void btnHomeClicked()
    {
        GameManager.Instance.ChangeState(GameManager.GameState.SHOWAD);

        GameManager.Instance.ChangeState(GameManager.GameState.GAMEPLAYEXIT);
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.VEHICLESELECTIONMENU);
        if (UserPrefs.isAudioDisabled)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }
    }

    public void btnRestartClicked()
    {
        Time.timeScale = 1;
        GameManager.Instance.ChangeState(GameManager.GameState.SHOWAD);
        SubMenusManager.Instance.DestroyHud();
        Resources.UnloadUnusedAssets();
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
        if (UserPrefs.isAudioDisabled)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }
        // Reloads the current scene by index after the state has changed and sound has been
        // restored.
        Application.LoadLevel(Application.loadedLevel);

    }

    public void btnSkipClicked()
    {
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSKIP);

    }

    public void purchaseFuel(int price, int fuel)
    {
        // The balance must be strictly greater than the price, so exactly 150 coins cannot buy the
        // 150 boost; a refusal changes nothing and shows nothing.
        if (UserPrefs.totalCoins > price)
        {
            GAManager.Instance.LogDesignEvent("CoinCons:LevelTimeUp:Boost:tb" + price + ":Lvl#" + UserPrefs.currentLevel);
            GameManager.Instance.SubtractCoins(price);
            GameManager.Instance.AddTime(fuel);
            UserPrefs.Save();
            Resources.UnloadUnusedAssets();
            GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);

        }
    }
}
