// Stand-in for the in-app purchase (billing) plug-in: every purchase answers not paid.
using System;
using UnityEngine;

public static class IAP
{
	public static void init(string key)
	{
	}

	public static void purchaseConsumableProduct(string productId, Action<bool> completion)
	{
		Debug.Log("Purchase of " + productId + ": not paid");
		completion(false);
	}
}
