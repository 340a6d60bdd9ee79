using UnityEngine;
using StoreSdk;

/// <summary>
/// The game's state machine. ChangeState makes the current state the previous one; a state with a
/// screen closes the open screen and popup and opens its own from Resources "MenusNew/NAME"; a popup
/// state opens over the screen; a state without one leaves it open, and a purchase's state goes back to
/// the one it was asked from when the store answers. Coins are kept in UserPrefs.
/// </summary>
public class GameManager : SingeltonBase<GameManager>
{
	public enum GameState
	{
		MAINMENU, STORE, LOADING, GAMEPLAY, GAMEPLAYEXIT, PAUSED, LEVELCOMPLETE, CRASHED, TIMEOVER,
		OUTOFCOINS, VEHICLESELECTIONMENU, EPISODEMENU, MODESELECTIONMENU, SHOWAD, REVIVE, RATEUS, TWEETDAILOG,
		UNLOCKALLLEVELS, LOCKEDLEVELUNLOCK, LEVELNOTUNLOCKED, LEVELSKIP, LEVELFAILUPGRADEVEHICLE, FREECOINS,
		VEHICLEUNLOCK, CONFIRMENGINEUPGRADE, CONFIRMSTEERINGUPGRADE, CONFIRMBRAKESUPGRADE
	}

	public enum SoundState
	{
		BUTTONCLICKSOUND, APPLAUSESOUND, MUTESOUND, UNMUTESOUND, LEVELSUCCESSSOUND, LEVELFAILSOUND,
		VEHICLESTARTSOUND
	}

	public static bool isShowTapDaq;
	public bool CPShown;

	private GameState currentState = GameState.MAINMENU;
	private GameState previousState = GameState.MAINMENU;
	private GameObject openMenu;
	private GameObject openPopup;

	protected override void Awake()
	{
		if (RegisterInstance())
			UserPrefs.Load();
	}

	void Start()
	{
		ChangeState(GameState.MAINMENU);
	}

	/// <summary>
	/// Home asked before the menu scene's load (the out-of-coins popup) loses its main menu to the load: it opens again.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if (currentState == GameState.MAINMENU && Application.loadedLevelName == "MenusScene")
			OpenMenu("MainMenu");
	}

	public GameState GetCurrentGameState()
	{
		return currentState;
	}

	public GameState GetPreviousGameState()
	{
		return previousState;
	}

	public void SetCurrentGameState(GameState state)
	{
		currentState = state;
	}

	public void ChangeState(SoundState sound, GameState state)
	{
		ChangeState(sound);
		ChangeState(state);
	}

	public void ChangeState(SoundState sound)
	{
		SoundManager.Instance.PlaySound(sound);
	}

	public void ChangeState(GameState state)
	{
		previousState = currentState;
		currentState = state;
		switch (state)
		{
		case GameState.MAINMENU:
			OpenMenu("MainMenu");
			if (previousState == GameState.GAMEPLAYEXIT && !UserPrefs.RateUsNeverClicked)
				ShowPopup("LevelEnjoy");
			break;
		case GameState.MODESELECTIONMENU:
			OpenMenu("ModeSelection");
			break;
		case GameState.EPISODEMENU:
			OpenMenu("LevelSelection");
			if (UserPrefs.isNewEpisodeUnlocked)
				ShowPopup("NewEpisodeUnlocked");
			break;
		case GameState.VEHICLESELECTIONMENU:
			OpenMenu("VehicleSelection");
			break;
		case GameState.STORE:
			OpenMenu("Store");
			break;
		case GameState.PAUSED:
			OpenMenu("Pause");
			break;
		case GameState.LEVELCOMPLETE:
			OpenMenu("LevelComplete");
			break;
		case GameState.CRASHED:
			OpenMenu("LevelCrash");
			break;
		case GameState.TIMEOVER:
			OpenMenu("OutOfTime");
			break;
		case GameState.LEVELFAILUPGRADEVEHICLE:
			OpenMenu("LevelFailUpgradeVehicle");
			break;
		case GameState.OUTOFCOINS:
			OpenPopup("LevelBuyCoin");
			break;
		case GameState.VEHICLEUNLOCK:
		case GameState.CONFIRMENGINEUPGRADE:
		case GameState.CONFIRMSTEERINGUPGRADE:
		case GameState.CONFIRMBRAKESUPGRADE:
			OpenPopup("VehicleUpgrade");
			break;
		case GameState.LOCKEDLEVELUNLOCK:
		case GameState.LEVELNOTUNLOCKED:
			OpenPopup("LevelLocked");
			break;
		case GameState.GAMEPLAY:
			CloseMenus();
			Time.timeScale = 1;
			break;
		case GameState.GAMEPLAYEXIT:
			SubMenusManager.Instance.DestroyHud();
			CloseMenus();
			Application.LoadLevel("MenusScene");
			break;
		case GameState.SHOWAD:
			if (!UserPrefs.isIgnoreAds)
				AdsManager.Instance.ShowInterstitial();
			break;
		case GameState.UNLOCKALLLEVELS:
			InAppStore.Purchase("unlockalllevels", paid =>
			{
				currentState = previousState;
				if (paid)
				{
					for (int i = 0; i < UserPrefs.unlockLevelsArrays.Length; i++)
						UserPrefs.unlockLevelsArrays[i] = UserPrefs.LevelsPerEpisode;
					UserPrefs.Save();
					ChangeState(currentState);
				}
				ShowIAPResult(paid ? "All levels unlocked" : "Purchase failed");
			});
			break;
		case GameState.LEVELSKIP:
			InAppStore.Purchase("levelskip", paid =>
			{
				currentState = previousState;
				if (paid && CarDerby2017.ManagerOperations.instance)
					CarDerby2017.ManagerOperations.instance.LevelComplete();
				ShowIAPResult(paid ? "Level skipped" : "Purchase failed");
			});
			break;
		case GameState.RATEUS:
			ChangeState(previousState);
			break;
		case GameState.TWEETDAILOG:
			Prime31.SocialManager social = FindObjectOfType<Prime31.SocialManager>();
			if (social && !social.TwitterIsLogedIn())
				social.TwitterLogin();
			break;
		}
	}

	public void AddCoins(int coins)
	{
		UserPrefs.totalCoins += coins;
		UserPrefs.Save();
	}

	public void SubtractCoins(int coins)
	{
		UserPrefs.totalCoins -= coins;
		UserPrefs.Save();
	}

	/// <summary>
	/// Bought time: the level's clock, which counts up, is set back by that many seconds.
	/// </summary>
	public void AddTime(int seconds)
	{
		GameObject hud = SubMenusManager.Instance.hud;
		if (hud)
			hud.GetComponent<HUDMenuEventListner>().time -= seconds;
	}

	public void Restore()
	{
		InAppStore.RestorePurchases(restored => ShowIAPResult(restored == 0 ? "Nothing to restore" : restored + " purchases restored"));
	}

	/// <summary>
	/// Opens a popup over the current screen; closing it back to the previous state returns to that screen.
	/// </summary>
	public GameObject ShowPopup(string menuName)
	{
		previousState = currentState;
		return OpenPopup(menuName);
	}

	void ShowIAPResult(string message)
	{
		GameObject result = OpenPopup("IAPResult");
		if (result)
			result.GetComponent<IAPResultHandler>().SetText(message);
	}

	GameObject Open(string menuName)
	{
		Object prefab = Resources.Load("MenusNew/" + menuName);
		if (!prefab)
		{
			Debug.LogError("Menu MenusNew/" + menuName + " not found");
			return null;
		}
		return Instantiate(prefab) as GameObject;
	}

	void OpenMenu(string menuName)
	{
		CloseMenus();
		openMenu = Open(menuName);
	}

	GameObject OpenPopup(string menuName)
	{
		if (openPopup)
			Destroy(openPopup);
		openPopup = Open(menuName);
		return openPopup;
	}

	void CloseMenus()
	{
		if (openPopup)
			Destroy(openPopup);
		if (openMenu)
			Destroy(openMenu);
	}
}
