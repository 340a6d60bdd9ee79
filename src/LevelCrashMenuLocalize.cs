/*
 * Drives the crash popup. On start it hides the HUD, caps the penalty label, shows either the
 * career or the multiplayer panel, logs the loss to analytics and saves prefs. Continue shows an
 * ad and returns to the main menu. Retry restores time and sound, tears down the HUD and reloads
 * through the loading state and a scene-load coroutine. Revive starts a rewarded ad and removes
 * the popup. However the popup is destroyed, OnDestroy brings the HUD back.
 */
using UnityEngine;

public class LevelCrashMenuLocalize : MonoBehaviour
{
    private UIPanel hudPanel;
    public UILabel penalties;
    public GameObject careerModePanel;
    public GameObject multiplayerModePanel;

    void OnDestroy()
    {
        // Pairs with DisableHud in Start, so Revive's Destroy, or any other teardown, restores the
        // HUD.
        SubMenusManager.Instance.EnableHud();
    }
    void Start()
    {
        SubMenusManager.Instance.DisableHud();
        // Mistakes at or above 60 show as 60; below that, the label keeps the text it already had,
        // since nothing else here sets it.
        if (UserPrefs.mistakes >= 60)
        {
            penalties.text = "60";
        }

        if (UserPrefs.isMultiplayerMode)
        {
            //multiplayer crash
            GAManager.Instance.LogDesignEvent("YouLost:MultiplayerMode");
            careerModePanel.SetActive(false);
            multiplayerModePanel.SetActive(true);
        }
        else
        {
            //careermode crash
            GAManager.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, "level fail", "episode " + UserPrefs.currentEpisode, "level " + UserPrefs.currentLevel, 0);
            careerModePanel.SetActive(true);
            multiplayerModePanel.SetActive(false);
        }
        UserPrefs.Save();
    }
    public void bttnContinue()
    {
        // SHOWAD is requested before leaving, and adCounter is increased only on this button, not
        // on Retry or Revive.
        GameManager.Instance.ChangeState(GameManager.GameState.SHOWAD);
        UserPrefs.adCounter++;

        SoundManager.Instance.vehicleEngineSoundSource.volume = 0;

        Resources.UnloadUnusedAssets();
        GameManager.Instance.ChangeState(GameManager.GameState.GAMEPLAYEXIT);
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
    }

    public void bttnRetry()
    {
        GameManager.Instance.ChangeState(GameManager.GameState.SHOWAD);
        GameManager.Instance.ChangeState(GameManager.SoundState.UNMUTESOUND);
        UserPrefs.Save();
        Time.timeScale = 1;

        Resources.UnloadUnusedAssets();
        SubMenusManager.Instance.DestroyHud();

        Resources.UnloadUnusedAssets();
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
        StartCoroutine(MenuManager.Instance.LoadScene(1f));
    }

    public void btnRevive()
    {
        SoundManager.Instance.vehicleEngineSoundSource.volume = 1;
        Debug.Log("GameState current: " + GameManager.Instance.GetCurrentGameState());
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.REVIVE);
        UnityAdsHelper.isRewardedAd = true;
        UnityAdsHelper.ShowAd("rewardedVideo");
        // The popup removes itself right after the ad starts, which runs OnDestroy and re-enables
        // the HUD.
        Destroy(gameObject);
    }
}
