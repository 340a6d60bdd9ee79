using UnityEngine;

/// <summary>
/// Shows the game's ads: interstitials between screens and the rewarded video.
/// </summary>
public class AdsManager : SingeltonBase<AdsManager>
{
	public bool isLevelStart;

	/// <summary>
	/// Without a connection no ad is ready: the game goes back to the screen it was on and the
	/// no-internet popup says so.
	/// </summary>
	public void ShowRewardedVideo()
	{
		if (AdsSdk.Advertisement.IsReady("rewardedVideo"))
		{
			UnityAdsHelper.ShowAd("rewardedVideo");
			return;
		}
		GameManager gameManager = GameManager.Instance;
		gameManager.SetCurrentGameState(gameManager.GetPreviousGameState());
		gameManager.ShowPopup("NoInternet");
	}

	public void ShowInterstitial()
	{
		UnityAdsHelper.ShowAd("video");
	}
}
