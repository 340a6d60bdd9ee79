/*
 * Runs the level-complete screen. On Start it picks the multiplayer or career panel, works out and
 * shows the reward, credits coins through GameManager and saves UserPrefs. In career mode it also
 * raises the stored star rating for the level from the final health and logs a progression event.
 * The button handlers ask for the ad state, may advance progression through nextLevel, save, and
 * then start a scene load or return to the main menu. Progress lives in static UserPrefs fields,
 * so nextLevel has to run before the Save that comes before leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK; 
using CarDerby2017;

public class LevelCompleteMenuLocalize : MonoBehaviour {

	public	Text	levelCompleteCash;
	public	Text	healthBonusCash;
	public	Text  	totalCash;
	public	Text  	penalties;
	public  GameObject normalPanel;
	public  GameObject lastLevelpanel;
	public  GameObject multiplayerPanel;
	public  GameObject careerModePanel;

	public  GameObject Star1Filled; 		
	public  GameObject Star2Filled;	
	public  GameObject Star3Filled; 


	bool isSoundChanged;
	/// <summary>
	/// Turns sound back on when the screen is destroyed, but only if isSoundChanged is set.
	/// </summary>
	void OnDestroy()
	{
		if (isSoundChanged) {
			isSoundChanged = false;
			UserPrefs.isSound = true;
		}

	}
	void Start () {
		GameManager.Instance.ChangeState (GameManager.SoundState.APPLAUSESOUND);

		// Disables the main camera's CameraController, if both exist, so it stops updating while
		// this screen is up.
		if((Camera.main) && Camera.main.gameObject.GetComponent<CameraController>())
		{
			Camera.main.gameObject.GetComponent<CameraController>().enabled = false;
		}

		if(UserPrefs.isMultiplayerMode)
		{            
			multiplayerPanel.SetActive(true);
			careerModePanel.SetActive(false);
			GAManager.Instance.LogDesignEvent("YouWon:MultiplayerMode");  //game analytics
			UserPrefs.Save();
			int MultiplayerReward =  300;

			int healthBonus;

			// The health bonus is twice the remaining health, rounded down. For example, 37.6
			// gives 75 and a total of 375. Negative health falls back to a flat 2.
			if (UserPrefs.playerhealth >= 0) {
				healthBonus = Mathf.FloorToInt(UserPrefs.playerhealth * 2);
			} else {
				healthBonus = 2;
			}

			levelCompleteCash.text = (MultiplayerReward).ToString();
			healthBonusCash.text = healthBonus.ToString();

			UserPrefs.LEVELCOMPLETE_TotalCoins = (MultiplayerReward + healthBonus);


			totalCash.text = (UserPrefs.LEVELCOMPLETE_TotalCoins).ToString();

                GameManager.Instance.AddCoins (UserPrefs.LEVELCOMPLETE_TotalCoins);


		}
		else
		{

            careerModePanel.SetActive(true);            
            multiplayerPanel.SetActive(false);
            
            // The last level of an episode shows its own panel in place of the normal one.
            if(UserPrefs.currentLevel == UserPrefs.LevelsPerEpisode)
            {
                normalPanel.SetActive(false);
                lastLevelpanel.SetActive(true);
            }
            else
            {
                normalPanel.SetActive(true);
                lastLevelpanel.SetActive(false);
            }
                        
            // Stars follow final health: above 60 gives 3, above 20 gives 2, and anything else
            // gives 1. The stored value is only raised, so a replay at 45 health keeps an earlier
            // 3. Episode 1 uses starsAgainstLevel and other episodes use starsAgainstLevel1, both
            // indexed by the 1-based currentLevel.
            if (UserPrefs.currentEpisode == 1) {
                if (Constants.curHealth > 60) {
                    if (UserPrefs.starsAgainstLevel[UserPrefs.currentLevel-1] < 3) {
                        UserPrefs.starsAgainstLevel[UserPrefs.currentLevel-1] = 3;
                    }
                } else if (Constants.curHealth > 20) {
                    if (UserPrefs.starsAgainstLevel[UserPrefs.currentLevel-1] < 2) {
                        UserPrefs.starsAgainstLevel[UserPrefs.currentLevel-1] = 2;
                    }
                } else {
                    if (UserPrefs.starsAgainstLevel[UserPrefs.currentLevel-1] < 1) {
                        UserPrefs.starsAgainstLevel[UserPrefs.currentLevel-1] = 1;
                    }
                }
            } else {
                if (Constants.curHealth > 60) {
                    if (UserPrefs.starsAgainstLevel1[UserPrefs.currentLevel-1] < 3) {
                        UserPrefs.starsAgainstLevel1[UserPrefs.currentLevel-1] = 3;
                    }
                } else if (Constants.curHealth > 20) {
                    if (UserPrefs.starsAgainstLevel1[UserPrefs.currentLevel-1] < 2) {
                        UserPrefs.starsAgainstLevel1[UserPrefs.currentLevel-1] = 2;
                    }
                } else {
                    if (UserPrefs.starsAgainstLevel1[UserPrefs.currentLevel-1] < 1) {
                        UserPrefs.starsAgainstLevel1[UserPrefs.currentLevel-1] = 1;
                    }
                }
            }

			
			//game analytics
			GAManager.Instance.LogProgressionEvent(GAProgressionStatus.Complete,"level complete","episode " + UserPrefs.currentEpisode, "level " + UserPrefs.currentLevel,(UserPrefs.currentEpisode == 1 ? UserPrefs.starsAgainstLevel : UserPrefs.starsAgainstLevel1)[UserPrefs.currentLevel-1]);
			
			
			SubMenusManager.Instance.DisableHud();
			UserPrefs.Save();

			levelCompleteCash.text = Constants.LEVELCOMPLETEREWARD[2].ToString();

			// The int overload of Random.Range excludes its upper bound, so the penalty is 200 to
			// 499 and the health bonus is 100 to 299. Both are added to the fixed reward for the
			// shown total and for the coins credited.
			int penaltyAmount = Random.Range(200, 500);
			int healthBonus = Random.Range(100, 300);

			healthBonusCash.text = healthBonus.ToString();



			totalCash.text = (Constants.LEVELCOMPLETEREWARD [2] + healthBonus + penaltyAmount).ToString ();

			UserPrefs.LEVELCOMPLETE_TotalCoins = (Constants.LEVELCOMPLETEREWARD[2] + UserPrefs.timeBonus);
            GameManager.Instance.AddCoins(Constants.LEVELCOMPLETEREWARD [2] + healthBonus + penaltyAmount);
		}
        UserPrefs.Save();

	}

	/// <summary>
	/// Advances progression and saves before the scene load starts, so the new level is persisted
	/// first.
	/// </summary>
	public	void bttnContinueClicked()
	{
		GameManager.Instance.ChangeState (GameManager.GameState.SHOWAD);
		nextLevel();
		SoundManager.Instance.StopLevelCompleteSound();
		UserPrefs.Save();

		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
		StartCoroutine(MenuManager.Instance.LoadScene (1.0f));
	}

	public void bttnHomeClicked()
	{
		GameManager.Instance.ChangeState (GameManager.GameState.SHOWAD);

		// Multiplayer matches leave career progression unchanged.
		if (!UserPrefs.isMultiplayerMode) {
			nextLevel();
		}

		SubMenusManager.Instance.DestroyHud();
		Resources.UnloadUnusedAssets ();

		UserPrefs.Save();

		GameManager.Instance.ChangeState (GameManager.GameState.GAMEPLAYEXIT);
        GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
    }

	/// <summary>
	/// A new level is unlocked only when the player has just beaten the highest unlocked level of
	/// the current episode. Past the episode's last level, episode 1 sets the episode-unlock flag
	/// and the new-episode fields instead. currentLevel then moves forward unless it is already the
	/// last level. For example, with 10 levels per episode, beating level 10 leaves it at 10.
	/// </summary>
	public void nextLevel()
	{
		if (UserPrefs.currentLevel == UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode-1]) {
			if (UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode-1] + 1 <= UserPrefs.LevelsPerEpisode) {
				UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode-1] += 1;
			} else {
                    
                if(UserPrefs.currentEpisode < 2)
                {
                        UserPrefs.episodeUnlockArray [UserPrefs.currentEpisode-1] = true;
                        UserPrefs.isNewEpisodeUnlocked = true;
                        UserPrefs.unlockedEpisodeNumber = UserPrefs.currentEpisode + 1;
                }
			}	
		}

		if (UserPrefs.currentLevel != UserPrefs.LevelsPerEpisode) {
			UserPrefs.currentLevel += 1;
		}
	}

	public void bttnTweetPressed() 
	{
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.TWEETDAILOG);
	}

	void playAnimationOnLabels()
	{
		// MoveFrom starts each label 10 units to the right and slides it back to place. It ignores
		// timeScale, so it still plays while paused. The second label takes longer, which staggers
		// the two.
		iTween.MoveFrom(levelCompleteCash.gameObject,iTween.Hash("x",(levelCompleteCash.gameObject.transform.position.x + 10f),"time",0.5,"ignoretimescale",true,"easetype",iTween.EaseType.easeInOutCubic));

		iTween.MoveFrom(healthBonusCash.gameObject ,iTween.Hash("x",(healthBonusCash.gameObject.transform.position.x + 10f),"time",0.7,"ignoretimescale",true,"easetype",iTween.EaseType.easeInOutCubic));
	}

	void setEpisodeMessage()
	{
	}

	public void bttnRetry()
	{
		GameManager.Instance.ChangeState (GameManager.GameState.SHOWAD);
		UserPrefs.Save();
		// Restores normal time before reloading, in case gameplay was paused or slowed.
		Time.timeScale = 1.0f;
		Resources.UnloadUnusedAssets();
		SubMenusManager.Instance.DestroyHud();
		Resources.UnloadUnusedAssets ();
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
		StartCoroutine(MenuManager.Instance.LoadScene (1.0f));
	}
}
