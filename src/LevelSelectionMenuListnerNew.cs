/*
 * Drives one level button on the level-selection screen, taking its level number from the
 * GameObject's name. RefreshStatus compares that number with the current episode's unlocked count
 * and with the current level, then picks the selected, unselected or locked sprite for both the
 * Image and the Button's pressed and highlighted states. OnClick, on objects tagged btnLevel,
 * either selects the level and moves to the next menu, asks GameManager for the unlock-next-level
 * state, or reports the level as locked.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelSelectionMenuListnerNew : MonoBehaviour
{
	[HideInInspector]
	public GameObject lockedSprite;
	[HideInInspector]
	public GameObject SelectedSprite;
	[HideInInspector]
	public GameObject GlowSprite;
	[HideInInspector]
	public UILabel LevelNumber;
	[HideInInspector]
	public GameObject[] Stars = new GameObject[3];
	/// <summary>
	/// Static, so it is shared by every button. Start resets it to -1, and OnClick sets it to the
	/// parsed name.
	/// </summary>
	public static int CurrentLevelClicked;
	public GameObject levelNumerSprite;
	public Image buttonImage;
	public Sprite selectedButtonImage;
	public Sprite unselectedButtonImage;
	public Sprite lockedButtonImage;

	
	void Start()
	{
		CurrentLevelClicked = -1;
		
		RefreshStatus();
	}
	
	
	
	
	
	void OnMouseOver()
	{
		Debug.Log(name + " has Mouse Over");
	}
	
	public void RefreshStatus()
	{
		SpriteState st = new SpriteState ();
		
		 // SpriteState is a struct, so this is a copy: it is edited below and only takes effect
		 // when written back at the end.
		 st = gameObject.GetComponent<Button> ().spriteState;
		 
		// Episodes are 1-based, so episode 1 reads index 0. A button named 5 counts as unlocked
		// when that entry is 5 or more.
		if (UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode - 1] >= int.Parse (name)) 
		{
			levelNumerSprite.SetActive(true);
			if(UserPrefs.currentLevel == int.Parse(name))
			{
				
				buttonImage.sprite = selectedButtonImage;
				st.pressedSprite = selectedButtonImage;
				st.highlightedSprite= selectedButtonImage;
				
			}
			else
			{
				buttonImage.sprite = unselectedButtonImage;
				st.pressedSprite = unselectedButtonImage;
				st.highlightedSprite= unselectedButtonImage;
			}
		}
		else
		{
			buttonImage.sprite = lockedButtonImage;
			st.pressedSprite = lockedButtonImage;
			st.highlightedSprite= lockedButtonImage;
		}
		
		gameObject.GetComponent<Button> ().spriteState = st;
	}
	
	void OnClick()
	{
		if (gameObject.CompareTag ("btnLevel")) 
		{
			
		
			CurrentLevelClicked = int.Parse (name);
			
			if (UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode - 1] >= int.Parse (name)) 
			{   
				UserPrefs.currentLevel = int.Parse (name);
				
				GAManager.Instance.LogDesignEvent ("LevelSelectionMenu:Level" + UserPrefs.currentLevel + ":Selected");
				
				GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND);
				MenuManager.Instance.SwitchNextMenu();
			} 
			else if(CurrentLevelClicked-1 == UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1])
			{
				
				
				// Reached only when the clicked level is the first locked one, e.g. level 6
				// clicked with 5 unlocked.
				GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOCKEDLEVELUNLOCK);
			}
			else 
			{
				
				
				GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELNOTUNLOCKED);
			}
		}

	}
}
