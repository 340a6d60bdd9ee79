using UnityEngine;

/*
* This script is attached with the popup GameObject that is instantiated on reaching game state OUTOFCOINS to load the store
* The script is responsible for loading the store if the player presses the yes button in the popup 
*/

public class LevelBuyCoinListener : MonoBehaviour
{
	public UILabel	msgLabel;
	//Coin amounts of the available coin packages in the store.
	private int[]	productIdentifiersAmount	= new int[]{ 120000, 50000, 20000, 7000, 3000 };

	/// <summary>
	/// This array is empty, so indexing into it would throw.
	/// </summary>
	private string[] productIdentifiers			= new string[]{ };


	void Start ()
	{
		msgLabel.text = string.Format ("You need {0} more coins. \n Buy more?", VehicleUpgradeMenuListener.CoinsNeeded);
	}
	
	void Update ()
	{
	
	}

	/// <summary>
	/// For each known caller the screen behind the popup is destroyed and rebuilt first, so that
	/// when the store closes, its back button finds that screen as the previous state. Any other
	/// caller only has the popup removed before the store opens.
	/// </summary>
	public void YesBtnOnBuyCoinClicked()
	{
		if (GameManager.Instance.GetPreviousGameState () == GameManager.GameState.CRASHED) {
			//destroy current instance of the gui preab
			Destroy (GameObject.FindGameObjectWithTag ("LevelBuyCoin"));
			Resources.UnloadUnusedAssets ();
			//Return to the previous state.
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.CRASHED);
			//Load coin store.
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		} else if (GameManager.Instance.GetPreviousGameState () == GameManager.GameState.TIMEOVER) {
			//destroy current instance of the gui preab
			Destroy (GameObject.FindGameObjectWithTag ("LevelBuyCoin"));
			Resources.UnloadUnusedAssets ();
			//Return to the previous state.
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.TIMEOVER);
			//Load coin store.
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		} else if (GameManager.Instance.GetPreviousGameState () == GameManager.GameState.VEHICLESELECTIONMENU) {
			//destroy current instance of the gui preab
			Destroy (GameObject.FindGameObjectWithTag ("VehicleSelectionMenu"));
			Resources.UnloadUnusedAssets ();
			//Load vehicleMenu
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.VEHICLESELECTIONMENU);
			//Load coin store.
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		} else if (GameManager.Instance.GetPreviousGameState () == GameManager.GameState.EPISODEMENU) {
			//destroy current instance of the gui preab
			Destroy (GameObject.FindGameObjectWithTag ("EpisodeMenu"));
			Resources.UnloadUnusedAssets ();
			//Load episodeMenu
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.EPISODEMENU);
			//Load coin store.
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		} else if (GameManager.Instance.GetPreviousGameState () == GameManager.GameState.MODESELECTIONMENU) {
			//destroy current instance of the gui preab
			Destroy (GameObject.FindGameObjectWithTag ("ModeSelectionMenu"));
			Resources.UnloadUnusedAssets ();
			//Load modeSelectionMenu
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MODESELECTIONMENU);
			//Load coin store.
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		} else {
			//destroy current instance of the gui preab
			Destroy (GameObject.FindGameObjectWithTag ("LevelBuyCoin"));
			//Load coin store.
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		}
	}

	/// <summary>
	/// The popup is not destroyed here; it relies on the state change to remove it.
	/// </summary>
	public void NoBtnOnBuyCoin()
	{
		//Load Last state with out destroying current popup instance
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.Instance.GetPreviousGameState ());
	}
}
