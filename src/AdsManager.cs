using UnityEngine;

/// <summary>
/// Shows the game's ads: interstitials between screens and the rewarded video.
/// </summary>
public class AdsManager : SingeltonBase<AdsManager>
{
	public bool isLevelStart;

	/// <summary>
	/// Without a connection no ad is ready: the no-internet popup says so instead.
	/// </summary>
	public void ShowRewardedVideo()
	{
		if (AdsSdk.Advertisement.IsReady("rewardedVideo"))
			UnityAdsHelper.ShowAd("rewardedVideo");
		else
			Instantiate(Resources.Load("MenusNew/NoInternet"));
	}

	public void ShowInterstitial()
	{
		UnityAdsHelper.ShowAd("video");
	}
}
