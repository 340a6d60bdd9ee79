using AdsSdk;
using UnityEngine;

/// <summary>
/// Shows an ad and hands out the reward of a finished rewarded one: the player is revived in
/// REVIVE and free coins are added in FREECOINS.
/// </summary>
public static class UnityAdsHelper
{
	public static bool isRewardedAd;
	public static int freeCoinsReward = 500;

	public static void ShowAd(string zone)
	{
		Advertisement.Show(zone, HandleShowResult);
	}

	static void HandleShowResult(ShowResult result)
	{
		if (!isRewardedAd)
			return;
		isRewardedAd = false;
		if (result != ShowResult.Finished)
			return;
		GameManager gameManager = GameManager.Instance;
		if (gameManager.GetCurrentGameState() == GameManager.GameState.REVIVE)
		{
			CarDerby2017.ManagerOperations.instance.VideoAdWatchedRevivePlayer();
			gameManager.ChangeState(GameManager.GameState.GAMEPLAY);
		}
		else if (gameManager.GetCurrentGameState() == GameManager.GameState.FREECOINS)
		{
			gameManager.AddCoins(freeCoinsReward);
			gameManager.SetCurrentGameState(gameManager.GetPreviousGameState());
		}
	}
}
