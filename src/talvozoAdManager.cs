/*
 * Wraps a rewarded video ad SDK behind a lazily created shared instance. Init starts the SDK,
 * registers a listener that maps ad state strings to internal handlers, and fetches an ad. PlayAd
 * stores one callback and shows an ad if one is available; the listener later runs that callback
 * when the ad completes, fails or cannot be shown.
 */
using UnityEngine;
using Heyzap;
using TTPGameKit;

public class talvozoAdManager  {

	public static talvozoAdManager gInstn = null;

	private bool _isInitialed = false;
	private bool _hasAdToWatch = false;
	/// <summary>
	/// Holds at most one pending callback; a later PlayAd replaces one that has not yet fired.
	/// </summary>
	private TTPTools.commonCallback _cbCompleteWatchAd;

	public talvozoAdManager()
	{
		
	}

	public static talvozoAdManager Instance()
	{
		if (gInstn == null) {
			gInstn = new talvozoAdManager();
		}

		return gInstn;
	}

	public void Init()
	{
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
		// Each state string is checked on its own; only the failure, available, complete,
		// incomplete and show-failure states do more than log.
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {            
			if (adState.Equals("show")) {
            }
            
            if (adState.Equals("hide")) {
            }
            if (adState.Equals("click")) {
            }
            if (adState.Equals("failed")) {
				Debug.Log ("failed Heyapp: "+adTag);
				fialedWatchAd ();
            } 
            if (adState.Equals("available")) {
				fetchAdSuccess();
            }
            if (adState.Equals("fetch_failed")) {
				Debug.Log ("talvozoAdManager: fetch_failed");
            }
            if (adState.Equals("audio_starting")) {
				Debug.Log ("talvozoAdManager: audio_starting");
            }
            if (adState.Equals("audio_finished")) {
				Debug.Log ("talvozoAdManager: audio_finished");
            }
            if (adState.Equals("incentivized_result_complete")) {
				Debug.Log ("talvozoAdManager: incentivized_result_complete"); 				
				completeWatchAd();
            }
            if (adState.Equals("incentivized_result_incomplete")) {
				fialedWatchAd();
            }
            if (adState.Equals("didFailToShowAd")) {
				Debug.Log ("talvozoAdManager: didFailToShowAd");
				completeWatchAd();                
            }
        };
		
        HZIncentivizedAd.SetDisplayListener(listener);

		HZIncentivizedAd.Fetch();
		_isInitialed = true;
	}

	private void fetchAdSuccess()
	{
		_hasAdToWatch = true;
	}

	public bool HasAdToWatch()
	{
		// Asks the SDK directly instead of reading the flag set by fetchAdSuccess.
		return HZIncentivizedAd.IsAvailable();
	}

	public void OnBtnAdsClick()
	{
		TTPLogger.Log ("OnBtnAdsClick");
		if (HZIncentivizedAd.IsAvailable()) {
			HZIncentivizedAd.Show();
		} 
	}

	/// <summary>
	/// With no ad available the callback runs at once, as after a failed show.
	/// </summary>
	public void PlayAd(TTPTools.commonCallback cb)
	{
		_cbCompleteWatchAd = cb;

		if (HZIncentivizedAd.IsAvailable()) {
			HZIncentivizedAd.Show();
		} else {
			fialedWatchAd();
		}
	}

	private void completeWatchAd()
	{
		if (_cbCompleteWatchAd != null) {
			// Clearing the field before invoking means the callback runs at most once even if the
			// SDK reports several end states, and lets the callback start a new PlayAd.
			TTPTools.commonCallback cb = _cbCompleteWatchAd;
			_cbCompleteWatchAd = null;
			cb ();
		}
	}

	private void fialedWatchAd()
	{
		if (_cbCompleteWatchAd != null) {			
			TTPTools.commonCallback cb = _cbCompleteWatchAd;
			_cbCompleteWatchAd = null;
			cb ();
		}
	}
}
