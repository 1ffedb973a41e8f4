// Stand-in for the in-app billing plugin: answers unpaid. Every purchase reports failure with its product id;
// only a test may raise OnPurchaseCompleteEvent itself.
using System;
using UnityEngine;

public class InAppPlugin
{
	public static InAppPlugin Instance = new InAppPlugin();

	public Action<string> OnPurchaseCompleteEvent;
	public Action<string> OnPurchaseFailedEvent;

	public void initializeStore() { }

	public string getBundleIdentifier() { return "com.example.runner"; }

	public void beginPurchase(string productId)
	{
		Debug.Log("purchase " + productId + " failed: no billing service");
		if (OnPurchaseFailedEvent != null) OnPurchaseFailedEvent(productId);
	}
}
