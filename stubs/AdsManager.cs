// Stand-in for the game's ad service (interstitials and AppLovin rewarded videos): no ad is served, each one asked for is recorded.
using UnityEngine;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public void ShowInterstitial()
    {
        Application.Log.Add("interstitial ad");
    }

    public void ShowApLovinRewardedVideo()
    {
        Application.Log.Add("rewarded video");
    }
}
