// Stand-in for the ad networks (banner, Unity Ads and AdMob interstitials): each call only logs
// that it was made. No ads are shown.
using UnityEngine;

public static class AdsManager {
	public static void HideBanner() { Debug.Log("AdsManager.HideBanner"); }
	public static void ShowUnityInterstitial() { Debug.Log("AdsManager.ShowUnityInterstitial"); }
	public static void ShowAdmobInterstitial() { Debug.Log("AdsManager.ShowAdmobInterstitial"); }
}
