/*
 * Backs the settings panel: sound toggling, the choice of steer, tilt or touch control, the
 * graphics level, the shop, the privacy page and the return to the main menu. Each control choice
 * stores 0, 1 or 2 in UserPrefs.accelerometerFactor, logs an analytics event, saves, and redraws
 * the three control buttons through InitializeControls. Sound changes flip UserPrefs.isSound, tell
 * GameManager to mute or unmute, save, and set the button sprite, with index 0 for off and 1 for
 * on. Start draws the current state and then keeps redrawing the control buttons so they match
 * UserPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound, controls and graphics button event listner. Updates the sound state, control mode and graphics level in the settings UIPanel.
/// </summary>
public class LevelSettingsMenuEventListner : MonoBehaviour
{
	
	
	//Sprites
	public GameObject soundBtn;
	public Sprite[] soundSprite;
	public GameObject touchControl;
	public Sprite[] touchSprite;
	public GameObject steerControl;
	public Sprite[] steerSprite;
	public GameObject tiltControl;
	public Sprite[] tiltSprite;
	public bool isSettingMenu;
	void Start()
	{
		
		UpdateSoundButtonState();
		
		
		
		InitializeControls();
		// Repeats the control redraw every 0.25 seconds, the first call at once.
		InvokeRepeating("InitializeControls", 0, 0.25f);
		ChangeRes();
	}


	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		
		
		
		

	}
	
	void Update()
	{


		
	}
	
	public void ShowShopMenu()
	{
		GAManager.Instance.LogDesignEvent ("MainMenu:Shop");
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.STORE);
	}
	
	
	
	public void HideMenu()
	{
		
		Resources.UnloadUnusedAssets();
		
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.MAINMENU);
	}

	public void OpenPrivacyPolicy()
	{
		
		Application.OpenURL ("http://www.brilaro.com/privacy");
	}

	public void ChangeControlToSteer()
	{

		
		UserPrefs.accelerometerFactor = 0;
		GAManager.Instance.LogDesignEvent("SettingsMenu:Controls:Steer");
		UserPrefs.Save();
		InitializeControls();
		
	}
	public void ChangeControlToTilt()
	{

		
		UserPrefs.accelerometerFactor = 1;
		GAManager.Instance.LogDesignEvent("SettingsMenu:Controls:Tilt");
		UserPrefs.Save();
		InitializeControls();
		
	}
	public void ChangeControlToTouch()
	{
		
		UserPrefs.accelerometerFactor = 2;
		GAManager.Instance.LogDesignEvent("SettingsMenu:Controls:Touch");
		UserPrefs.Save();
		InitializeControls();
		
	}
	
	public void ToggleSoundSettings()
	{
		
		if (UserPrefs.isSound) 
		{
			// Along with muting, this turns the button's UIPlaySound on when sound goes off and
			// off when it comes back, then redraws through UpdateSoundButtonState.
			GameManager.Instance.ChangeState (GameManager.SoundState.MUTESOUND);
			soundBtn.GetComponent<UIPlaySound>().enabled = true;
			UserPrefs.isSound = false;
		} 
		else 
		{
			GameManager.Instance.ChangeState (GameManager.SoundState.UNMUTESOUND);
			UserPrefs.isSound = true;
			soundBtn.GetComponent<UIPlaySound>().enabled = false;
		}
		
		UserPrefs.Save ();
		UpdateSoundButtonState ();
	}
	
	
	
	public void ToggleSound()
	{
		
		// The same flip as ToggleSoundSettings, but it sets the sprite here directly and leaves
		// UIPlaySound alone.
		if (UserPrefs.isSound) 
		{
			GameManager.Instance.ChangeState (GameManager.SoundState.MUTESOUND);
			UserPrefs.isSound = false;
			soundBtn.GetComponent<Image>().sprite = soundSprite[0];
		} 
		else 
		{
			GameManager.Instance.ChangeState (GameManager.SoundState.UNMUTESOUND);
			UserPrefs.isSound = true;
			soundBtn.GetComponent<Image>().sprite = soundSprite[1];
		}
		
		UserPrefs.Save ();
	}

	void UpdateSoundButtonState()
	{

		if (!UserPrefs.isSound) 
		{
			soundBtn.GetComponent<Image>().sprite = soundSprite[0];
		} 
		else 
		{
			soundBtn.GetComponent<Image>().sprite = soundSprite[1];
		}
	}
	
	void SetSoundButtonStateSettings()
	{
		
		if (UserPrefs.isSound) 
		{
			// Sets the child UISprite by name, ON or OFF. SetSoundButtonState below does the same
			// with the names on and of.
			soundBtn.GetComponentInChildren<UISprite>().spriteName = "ON";
		} 
		else 
		{
			soundBtn.GetComponentInChildren<UISprite>().spriteName = "OFF";
		}
	}
	
	void SetSoundButtonState()
	{
		
		if (UserPrefs.isSound) 
		{
			soundBtn.GetComponentInChildren<UISprite>().spriteName = "on";
		} 
		else 
		{
			soundBtn.GetComponentInChildren<UISprite>().spriteName = "of";
		}
	}
	
	
	
	public void InitializeControls()
	{
		// The chosen control shows index 1 of its sprite array and the other two show index 0. Any
		// factor other than 0, 1 or 2 leaves all three sprites as they were.
		if(UserPrefs.accelerometerFactor==0)
		{

			steerControl.GetComponent<Image>().sprite=steerSprite[1];
			tiltControl.GetComponent<Image>().sprite=tiltSprite[0];
			touchControl.GetComponent<Image>().sprite=touchSprite[0];
		}
		else if(UserPrefs.accelerometerFactor==1)
		{
			
			steerControl.GetComponent<Image>().sprite=steerSprite[0];
			tiltControl.GetComponent<Image>().sprite=tiltSprite[1];
			touchControl.GetComponent<Image>().sprite=touchSprite[0];
		}
		else if(UserPrefs.accelerometerFactor==2)
		{


			steerControl.GetComponent<Image>().sprite=steerSprite[0];
			tiltControl.GetComponent<Image>().sprite=tiltSprite[0];
			touchControl.GetComponent<Image>().sprite=touchSprite[1];
		}
		
		
	}

	public void ChangeRestoHigh()
	{
		
		// Lower numbers mean higher graphics: 0 high, 1 medium, 2 low. Each setter then calls
		// ChangeRes, which Start also calls.
		UserPrefs.resolution = 0;

		GAManager.Instance.LogDesignEvent("SettingsMenu:Graphics:High");
		ChangeRes();
	}
	
	public void ChangeRestoMed()
	{
		
		
		UserPrefs.resolution = 1;

		GAManager.Instance.LogDesignEvent("SettingsMenu:Graphics:Med");
		ChangeRes();
	}
	
	public void ChangeRestoLow()
	{
		
		
		UserPrefs.resolution = 2;

		GAManager.Instance.LogDesignEvent("SettingsMenu:Graphics:Low");
		ChangeRes();
	}
	public void ChangeRes()
	{
		
	}
}
