/*
 * Controls the pause menu: while it exists, the game is flagged as paused and the HUD is hidden.
 * It shows and changes the sound setting and the control scheme, highlighting the chosen scheme's
 * button and reapplying the highlights every quarter second. Restart, Resume and Exit clear the
 * HUD's paused flag, set time scale to 1 and restore sound that was flagged by isAudioDisabled.
 * OnDestroy clears the pause flag, resumes the vehicle sound and unmutes when sound is on, and
 * shows the HUD again.
 */
using UnityEngine;
using UnityEngine.UI;
using CarDerby2017;

public class PauseMenuEventListner : MonoBehaviour
{
    public GameObject soundBtn;
    /// <summary>
    /// Each array holds two looks of its button; for the three control buttons, index 1 marks the
    /// selected scheme and index 0 the others.
    /// </summary>
    public Sprite[] soundSprite;

    public GameObject touchControl;
    public Sprite[] touchSprite;

    public GameObject steerControl;
    public Sprite[] steerSprite;

    public GameObject tiltControl;
    public Sprite[] tiltSprite;

    // Use this for initialization
    void Start()
    {
        SubMenusManager.Instance.DisableHud();
        SetSoundButtonState();
        InitializeControls();
        // Repeats every 0.25 seconds, so the highlights follow accelerometerFactor even when it
        // changes elsewhere, not only through this menu's buttons.
        InvokeRepeating("InitializeControls", 0, 0.25f);
    }

    void OnEnable()
    {
        // The pause flag is set whenever the menu becomes enabled and is cleared in OnDestroy.
        ManagerOperations.instance.gamePaused = true;
    }

    void OnDestroy()
    {
        ManagerOperations.instance.gamePaused = false;
        if (UserPrefs.isSound)
        {
            SoundManager.Instance.PlayVehicleSound();
            GameManager.Instance.ChangeState(GameManager.SoundState.UNMUTESOUND);
        }
        SubMenusManager.Instance.EnableHud();
    }

    public void ChangeControlToSteer()
    {
        Debug.Log("ChangeControlToSteer");
        // accelerometerFactor stores the scheme: 0 is steer, 1 is tilt, 2 is touch, and
        // InitializeControls reads these same values.
        UserPrefs.accelerometerFactor = 0;
        GAManager.Instance.LogDesignEvent("SettingsMenu:Controls:Steer");
        UserPrefs.Save();
        InitializeControls();
    }

    public void ChangeControlToTilt()
    {
        Debug.Log("ChangeControlToTilt");
        UserPrefs.accelerometerFactor = 1;
        GAManager.Instance.LogDesignEvent("SettingsMenu:Controls:Tilt");
        UserPrefs.Save();
        InitializeControls();
    }

    public void ChangeControlToTouch()
    {
        Debug.Log("ChangeControlToTouch");
        UserPrefs.accelerometerFactor = 2;
        GAManager.Instance.LogDesignEvent("SettingsMenu:Controls:Touch");
        UserPrefs.Save();
        InitializeControls();
    }

    public void ToggleSound()
    {
        if (UserPrefs.isSound)
        {
            GameManager.Instance.ChangeState(GameManager.SoundState.MUTESOUND);
            UserPrefs.isSound = false;
            soundBtn.GetComponent<Image>().sprite = soundSprite[0];
        }
        else
        {
            GameManager.Instance.ChangeState(GameManager.SoundState.UNMUTESOUND);
            UserPrefs.isSound = true;
            soundBtn.GetComponent<Image>().sprite = soundSprite[1];
        }

        UserPrefs.Save();
        // Sets the final sprite from the new isSound value, replacing the one just assigned: sound
        // on shows soundSprite[0], sound off shows soundSprite[1].
        SetSoundButtonState();
    }

    private void SetSoundButtonState()
    {
        if (UserPrefs.isSound)
        {
            soundBtn.GetComponent<Image>().sprite = soundSprite[0];
        }
        else
        {
            soundBtn.GetComponent<Image>().sprite = soundSprite[1];
        }
    }

    public void InitializeControls()
    {
        // Any value other than 0, 1 or 2 leaves all three sprites as they were.
        if (UserPrefs.accelerometerFactor == 0)
        {
            steerControl.GetComponent<Image>().sprite = steerSprite[1];
            tiltControl.GetComponent<Image>().sprite = tiltSprite[0];
            touchControl.GetComponent<Image>().sprite = touchSprite[0];
        }
        else if (UserPrefs.accelerometerFactor == 1)
        {
            steerControl.GetComponent<Image>().sprite = steerSprite[0];
            tiltControl.GetComponent<Image>().sprite = tiltSprite[1];
            touchControl.GetComponent<Image>().sprite = touchSprite[0];
        }
        else if (UserPrefs.accelerometerFactor == 2)
        {
            steerControl.GetComponent<Image>().sprite = steerSprite[0];
            tiltControl.GetComponent<Image>().sprite = tiltSprite[0];
            touchControl.GetComponent<Image>().sprite = touchSprite[1];
        }
    }

    public void onClickRestart()
    {
        // Restart also hides the on-screen driving controls, and it loads through the Loading
        // prefab from Resources instead of a scene-load call.
        ManagerOperations.instance.CNCControls.SetActive(false);
        HUDMenuEventListner.isPaused = false;
        GameManager.Instance.ChangeState(GameManager.GameState.SHOWAD);
        UserPrefs.Save();
        Time.timeScale = 1;
        Resources.UnloadUnusedAssets();
        SubMenusManager.Instance.DestroyHud();
        Resources.UnloadUnusedAssets();
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
        if (UserPrefs.isAudioDisabled)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }
        // The loading prefab is instantiated last, after state, prefs, time scale and sound have
        // been reset.
        Instantiate(Resources.Load("MenusNew/Loading"));
    }

    public void onClickResume()
    {
        HUDMenuEventListner.isPaused = false;
        SubMenusManager.Instance.EnableHud();
        Time.timeScale = 1;
        UserPrefs.Save();
        Time.timeScale = 1;
        // Resume returns to whatever state preceded the pause; this method does not destroy the
        // menu itself.
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.Instance.GetPreviousGameState());
        if (UserPrefs.isAudioDisabled)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }
    }

    public void onClickExit()
    {
        GameManager.Instance.ChangeState(GameManager.GameState.SHOWAD);
        HUDMenuEventListner.isPaused = false;
        Time.timeScale = 1;
        // Exit zeroes the engine volume, as the crash menu's Continue does; the crash menu's
        // Revive sets it back to 1.
        SoundManager.Instance.vehicleEngineSoundSource.volume = 0;
        Resources.UnloadUnusedAssets();
        GameManager.Instance.ChangeState(GameManager.GameState.GAMEPLAYEXIT);
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
        if (UserPrefs.isAudioDisabled)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }

    }
}
