/*
 * Lets static code show an interstitial behind a blocker screen and run an action once the ad
 * closes, fails to load or ten seconds pass. Start registers the SDK events and the static
 * instance that showInterstitial needs; a dismissed ad triggers caching the next one for the same
 * location.
 */
using UnityEngine;
using System.Collections;
using Chartboost;

public class ChartboostHandler : MonoBehaviour {
	
	public const int MILAGE_THRESHOLD = 3;

	private static System.Action afterInterstitialAction;
	private static ChartboostHandler _instance;

	void Start () {
		_instance = this;

		CBBinding.init();

		CBManager.didCloseInterstitialEvent += InterstitialCallback;
		CBManager.didFailToLoadInterstitialEvent += InterstitialCallback;
		CBManager.didDismissInterstitialEvent += RecacheInterstitialCallback;

		// Cache an interstitial
		if(!CBBinding.hasCachedInterstitial("default"))
		{
			CBBinding.cacheInterstitial("default");
		}
	}

	void OnDestroy(){
		afterInterstitialAction = null;	
		CBManager.didCloseInterstitialEvent -= InterstitialCallback;
		CBManager.didFailToLoadInterstitialEvent -= InterstitialCallback;
		CBManager.didDismissInterstitialEvent -= RecacheInterstitialCallback;
	}

	IEnumerator InterstitialTimeOut(){
		yield return new WaitForSeconds(10f);
		// A null location marks the timeout path rather than an SDK event.
		InterstitialCallback(null);
	}

	// Callback from interstitial closing or failing to load
	private void InterstitialCallback(string location)
	{
		if(UIScreenManager.Instance != null) {	
			UIScreenManager.Instance.Hide("ScreenBlocker");

			// Clearing the action makes it run at most once per show; when
			// UIScreenManager.Instance is null it is neither run nor cleared.
			if(afterInterstitialAction != null) afterInterstitialAction();
			
			afterInterstitialAction = null;
		}

		// Stopping by name works because the timeout was started with the same string.
		StopCoroutine("InterstitialTimeOut");
	}

	// Callback from interstitial being dismissed
	private void RecacheInterstitialCallback(string location)
	{
		// Cache the next interstitial
		CBBinding.cacheInterstitial(location);
	}


	// Is called wherever we want to show an interstitial.
	public static void showInterstitial(System.Action callbackAction){

		UIScreenManager.Instance.Show("ScreenBlocker");
		afterInterstitialAction = callbackAction;

		CBBinding.showInterstitial("default");

		// Relies on Start having set _instance.
		_instance.StartCoroutine("InterstitialTimeOut");
	}
}
