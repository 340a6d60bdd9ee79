using UnityEngine;

/// <summary>
/// Shows the game's ads: interstitials between screens and the rewarded video.
/// </summary>
public class AdsManager : SingeltonBase<AdsManager>
{
	public bool isLevelStart;

	public void ShowRewardedVideo()
	{
		UnityAdsHelper.ShowAd("rewardedVideo");
	}

	public void ShowInterstitial()
	{
		UnityAdsHelper.ShowAd("video");
	}
}
