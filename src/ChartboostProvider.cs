/*
 * A singleton around interstitial calls for the Default location. It subscribes to SDK events
 * while enabled, caches an interstitial once the SDK reports it is initialized, and exposes an
 * availability check and a show call. The close, dismiss, fail and click handlers are empty.
 */
using UnityEngine;

using Chartboost = ChartboostSDK.Chartboost;
using CBLocation = ChartboostSDK.CBLocation;
using CBImpressionError = ChartboostSDK.CBImpressionError;

public class ChartboostProvider : MSingleton<ChartboostProvider> {

	private void OnEnable()
	{
		Chartboost.didInitialize += DidChartboostInitialize;;
		Chartboost.didCloseInterstitial += DidCloseInterstitial;
		Chartboost.didDismissInterstitial += DidDismissInterstitial;
		Chartboost.didFailToLoadInterstitial += DidFailToLoadInterstitial;
		Chartboost.didClickInterstitial += DidClickInterstitial;
		// A rewarded video is requested on every enable, separately from interstitial caching.
		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}

	private void DidChartboostInitialize(bool initialized) {
		if(initialized) {
			Chartboost.cacheInterstitial(CBLocation.Default);
		}
	}

	public bool HasInterstitial() {
		if (!Chartboost.isInitialized())
		{
			return false;
		}
		if (Chartboost.hasInterstitial(CBLocation.Default))
		{
			return true;
		}
		// A miss requests a new cache, so a later call can return true.
		Chartboost.cacheInterstitial(CBLocation.Default);
		return false;
	}

	public void ShowInterstitial() {
		// Checks availability on its own instead of through HasInterstitial, and only logs when
		// nothing is cached.
		if(Chartboost.hasInterstitial(CBLocation.Default)) {
			Debug.Log("Show ad");
			Chartboost.showInterstitial(CBLocation.Default);
		}
		else {
			Debug.Log("N ad");
          }
    }


	private void DidCloseInterstitial (CBLocation obj)
	{
	}

	private void DidDismissInterstitial (CBLocation obj)
	{
	}

	private void DidFailToLoadInterstitial (CBLocation arg1, CBImpressionError arg2)
	{
	}

	private void DidClickInterstitial (CBLocation obj)
	{
	}


	/// <summary>
	/// Removes the same handlers so a disabled instance gets no SDK callbacks.
	/// </summary>
	private void OnDisable()
	{
		Chartboost.didInitialize -= DidChartboostInitialize;;
		Chartboost.didCloseInterstitial -= DidCloseInterstitial;
		Chartboost.didDismissInterstitial -= DidDismissInterstitial;
		Chartboost.didFailToLoadInterstitial -= DidFailToLoadInterstitial;
		Chartboost.didClickInterstitial -= DidClickInterstitial;
	}
}
