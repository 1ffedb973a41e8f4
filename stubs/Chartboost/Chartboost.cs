// Stand-in for the Chartboost ad plugin: there is never an ad. Nothing is cached, and showing an interstitial
// reports a failed load 30 frames (about half a second) later, whatever the time scale, as a real request takes time,
// from a hidden object that then destroys itself.
using System;
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		public static void init() { }
		public static void cacheInterstitial(string location) { }
		public static bool hasCachedInterstitial(string location) { return false; }

		public static void showInterstitial(string location)
		{
			var go = new GameObject("CBFailedLoad");
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent<CBFailedLoad>().location = location;
		}
	}

	public static class CBManager
	{
		public static Action<string> didCloseInterstitialEvent;
		public static Action<string> didFailToLoadInterstitialEvent;
		public static Action<string> didDismissInterstitialEvent;
	}

	class CBFailedLoad : MonoBehaviour
	{
		internal string location;
		int frames;

		void Update()
		{
			if (++frames < 30) return;
			Destroy(gameObject);
			if (CBManager.didFailToLoadInterstitialEvent != null) CBManager.didFailToLoadInterstitialEvent(location);
		}
	}
}
