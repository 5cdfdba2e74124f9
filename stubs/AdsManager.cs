// Stand-in for the ad service: it shows no ad, it prints that an interstitial ad is shown.
using UnityEngine;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public void showInterstitialAdsInCounter() => Debug.Log("interstitial ad shown");
}
