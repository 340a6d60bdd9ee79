/*
 * Controls a loading screen that outlives the scene change. It mutes sound, waits one second, and
 * then loads a scene asynchronously: a fixed scene in multiplayer mode, or otherwise the one
 * Constants.levelScene gives for the current level. When loading completes, it restores sound if
 * enabled, flags the level start for ads, switches GameManager to gameplay and destroys itself.
 * Awake and OnDestroy bracket the load by setting UserPrefs.isloading and by holding isMusic off
 * through isAudioDisabled, then restoring it.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Loading menu Event Listner, Loads the scene on loading panel and starts gameplay once it has loaded
/// </summary>
public class LoadingMenuEventListner : MonoBehaviour
{
	
	public GameObject spinner;
	public GameObject tapToStart;
	public GameObject addMessage;
	private AsyncOperation async;




	void Awake()
	{
		UserPrefs.isloading = true;
		if(UserPrefs.isMusic)
		{
			UserPrefs.isMusic = false;
			UserPrefs.isAudioDisabled = true;
		}
		
	}
	
	// Use this for initialization
	void Start()
	{
		UserPrefs.isloading = true;
		
		GameManager.Instance.ChangeState (GameManager.SoundState.MUTESOUND);
		
		
		// Keeps this object and its coroutines alive through the level load, until OnSceneLoaded
		// or a tap destroys it.
		DontDestroyOnLoad(gameObject);
		
		StartCoroutine("LoadingScene");
		
		if(UserPrefs.isIgnoreAds)
		{
			addMessage.SetActive(false);
		}
		
	}
	
	void OnDestroy()
	{
		UserPrefs.isloading = false;
		if(UserPrefs.isAudioDisabled)
		{
			UserPrefs.isAudioDisabled = false;
			UserPrefs.isMusic = true;
		}
		
	}
	
	IEnumerator LoadingScene()
	{
		// Wait for 1  seconds
		
		
		yield return new WaitForSeconds(1.0f);
		if(UserPrefs.isMultiplayerMode)
		{
			int rand = UnityEngine.Random.Range(1,20);
			
			switch(rand%2)
			{
			case 0:
				async = Application.LoadLevelAsync ("RCC City Photon");
				break;
			case 1:
				async = Application.LoadLevelAsync ("RCC City Photon");
				break;
				
				
			}
		}
		else
		{
			// Levels are 1-based, so level 1 reads index 0. A value other than 1, 2 or 3 starts no
			// load and leaves async unset, so the yield below only waits one frame.
			switch(Constants.levelScene[UserPrefs.currentLevel-1])
			{
			case 1:
				async = Application.LoadLevelAsync ("Wirepool_01");
				break;
			case 2:
				async = Application.LoadLevelAsync ("Derby Arena");
				break;
			case 3:
				async = Application.LoadLevelAsync ("Whirlpool Scene");
				break;
				
				
			}
		}
		yield return async;
		
		StartCoroutine("OnSceneLoaded");
		
	}
	
	
	
	IEnumerator OnSceneLoaded()
	{
		yield return new WaitForSeconds(0f);
		
		if(UserPrefs.isSound)
		{
			
			GameManager.Instance.ChangeState (GameManager.SoundState.UNMUTESOUND);
		}
		AdsManager.Instance.isLevelStart = true;
		GameManager.Instance.ChangeState (GameManager.GameState.GAMEPLAY);
		
		Destroy(gameObject);
		
		
	}
	
	
	public void OnTouchToStartPress()
	{
		
		// Reached from a tap rather than from the load finishing. It switches to gameplay and
		// removes the loading object at once.
		GameManager.Instance.ChangeState (GameManager.GameState.GAMEPLAY);
		
		Destroy(gameObject);
	}
	
	
}
