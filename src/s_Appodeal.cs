/*
 * An interstitial listener whose callbacks are all empty, so ad events change no game state.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

public class s_Appodeal : IInterstitialAdListener {
	
	public void onInterstitialLoaded() { }
	public void onInterstitialFailedToLoad() { }
	public void onInterstitialShown() { }
	public void onInterstitialClosed() { }
	public void onInterstitialClicked() { }

}
