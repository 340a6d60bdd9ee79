/*
 * Fills a coin store's package labels with fixed prices and coin amounts, keeps the balance label
 * current, and returns to the previous game state. arrayOfCoins must hold at least five entries.
 * Index 0 is the 3,000-coin package and index 4 the 120,000-coin one. The package button methods
 * are empty, and restore passes through to GameManager.Restore.
 */
using UnityEngine;

/// <summary>
/// One pair of labels per package. It is serializable so the array can be filled in the inspector.
/// </summary>
[System.Serializable]
public class CoinsDetail
{
	public UILabel PackageCoinslbl;
	public UILabel packageAmountlbl;
}

public class StoreMenuEventListner : MonoBehaviour
{
	public CoinsDetail[] arrayOfCoins;
	public UILabel coinslbl;


	void Start ()
	{
		coinslbl.text = UserPrefs.totalCoins.ToString ();

		arrayOfCoins [4].packageAmountlbl.text = "$ 19.99";		
		arrayOfCoins [4].PackageCoinslbl.text = "120,000";
		
		arrayOfCoins [3].packageAmountlbl.text = "$ 9.99";		
		arrayOfCoins [3].PackageCoinslbl.text = "50,000";
		
		arrayOfCoins [2].packageAmountlbl.text = "$ 4.99";		
		arrayOfCoins [2].PackageCoinslbl.text = "20,000";
	
		arrayOfCoins [1].packageAmountlbl.text = "$ 1.99";		
		arrayOfCoins [1].PackageCoinslbl.text = "7,000";
		
		arrayOfCoins [0].packageAmountlbl.text = "$ 0.99";		
		arrayOfCoins [0].PackageCoinslbl.text = "3,000";

	}

	void OnDestroy()
	{
	}


	/// <summary>
	/// Requests the previous state before Destroy. Unity destroys the object at the end of the
	/// frame, so the rest of this method still runs.
	/// </summary>
	public void BackBtn()
	{
		Debug.Log ("Previous Game State : +" + GameManager.Instance.GetPreviousGameState ());
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.Instance.GetPreviousGameState ());
		Destroy (gameObject);
		Resources.UnloadUnusedAssets ();

	}

	public void coinsPackage1Pressed ()
	{
	}


	public void coinsPackage2Pressed ()
	{

	}

	public void coinsPackage3Pressed ()
	{
	}

	public  void bcoinsPackage4Pressed ()
	{
	}

	public void coinsPackage5Pressed ()
	{

	}
	
	/// <summary>
	/// Refreshes every frame, so updateCoions only forces the same update immediately.
	/// </summary>
	void Update ()
	{
		coinslbl.text = UserPrefs.totalCoins.ToString ();
	}


	public void updateCoions()
	{
		coinslbl.text = UserPrefs.totalCoins.ToString ();
	}

	public void restore()
	{
		GameManager.Instance.Restore ();
	}

	public void newRestoreButton()
	{
	}
	
}
