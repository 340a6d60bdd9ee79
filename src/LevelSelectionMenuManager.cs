/*
 * Runs the level-selection screen. RefreshStatus shows the single panel page holding the highest
 * unlocked level of the current episode and scrolls the drag panel toward the current level.
 * Update copies the coin total into the label every frame. LeftPanel and RightPanel page through
 * the panels with wrap-around, sharing currentPanel with RefreshStatus, and slide the new page in
 * from the side. Back, Shop and UnlockAllLevels hand control to the menu and game managers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelSelectionMenuManager: MonoBehaviour
{
	
	
	public GameObject[] panels;
	public Text coinsLabel;
	public GameObject unlockAllBtn;

	private int currentPanel;
	public UIScrollView dragPanel;

	int levelsPerPanel = 8;
	public GraphicRaycaster gr;
	public EventSystem m_EventSystem;
	void Start()
	{

		
		
		RefreshStatus ();
	}
	
	
	
	public void RefreshStatus()
	{
		// Shows the page holding the highest unlocked level of the current episode, at 8 per page;
		// e.g. 9 unlocked gives (9-1)/8 = page 1.
		int panel = (UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode - 1]-1)/ levelsPerPanel;
		
		currentPanel = panel;
		
		for(int i=0;i<panels.Length;i++)
		{
			if(i==panel)
			{
				panels[i].SetActive(true);
			}
			else
			{
				panels[i].SetActive(false);
			}
		}
		
		if(dragPanel)
		{
			
			// Levels up to 4 leave the scroll where it is. For example, level 10 moves it by
			// -(10-2)*210 = -1680 on x, and levels of 16 or more subtract 6 instead of 2.
			if(UserPrefs.currentLevel>4 && UserPrefs.currentLevel<16)
			{	
				dragPanel.MoveRelative(new Vector3(-(UserPrefs.currentLevel-2)*210,0,0));
			}
			else if(UserPrefs.currentLevel>=16)
			{
				dragPanel.MoveRelative(new Vector3(-(UserPrefs.currentLevel-6)*210,0,0));
			}
			
		}
	}
	

	
	
	
	void Update()
	{	
		
		coinsLabel.text = UserPrefs.totalCoins.ToString();

	}
	
	public void Back()
	{
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND);
		MenuManager.Instance.SwitchPreviousMenu();
	}

	public void Shop()
	{
		Resources.UnloadUnusedAssets ();
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.STORE);
	}

	public void UnlockAllLevels()
	{
		
		GameManager.Instance.ChangeState (GameManager.GameState.UNLOCKALLLEVELS);
	}
	
	public void LeftPanel()
	{
		panels [currentPanel].SetActive (false);
		
		// Going left from page 0 wraps to the last page. The inner assignment only repeats the
		// value the conditional already yields.
		currentPanel = currentPanel==0?currentPanel = panels.Length - 1 : currentPanel - 1;
		panels [currentPanel].SetActive (true);
		panels[currentPanel].transform.localPosition = new Vector3 (0, 0, 0);
		
		// MoveFrom starts the page at local x -700 and eases it to the zero position set just
		// above over 1.3 seconds. RightPanel mirrors this from +700.
		iTween.MoveFrom(panels[currentPanel],iTween.Hash("x",-700,"time",1.3f,"isLocal",true,"easeType",iTween.EaseType.easeOutCubic));
	}
	
	public void RightPanel()
	{
		panels [currentPanel].SetActive (false);
		
		currentPanel =  currentPanel==panels.Length-1?currentPanel =0:currentPanel+1;
		
		panels [currentPanel].SetActive (true);
		panels[currentPanel].transform.localPosition = new Vector3 (0, 0, 0);
		
		iTween.MoveFrom(panels[currentPanel],iTween.Hash("x",700,"time",1.3f,"isLocal",true,"easeType",iTween.EaseType.easeOutCubic));
	}

}
