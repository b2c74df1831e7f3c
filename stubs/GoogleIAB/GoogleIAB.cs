// Stand-in for the Google Play In-App Billing plug-in: a plain store that answers after 2 s of game time, never paid or owned unless a test says so.
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
	// Seconds of game time before each answer.
	const float answerDelay = 2f;

	static bool answerPaid;
	static readonly List<string> owned = new List<string>();

	// Billing is always supported.
	public static void init(string publicKey)
	{
		UnityEngine.Engine.After(answerDelay, () =>
		{
			UnityEngine.Engine.Print("store: billing supported");
			GoogleIABManager.RaiseBillingSupported();
		});
	}

	// Fails unless a test asked for paid answers; the answer is decided at the call.
	public static void purchaseProduct(string productId)
	{
		bool paid = answerPaid;
		UnityEngine.Engine.After(answerDelay, () =>
		{
			UnityEngine.Engine.Print("store: purchase of " + productId + (paid ? " paid" : " failed: payment not completed"));
			if (paid)
				GoogleIABManager.RaisePurchaseSucceeded(productId);
			else
				GoogleIABManager.RaisePurchaseFailed("Purchase failed: payment not completed");
		});
	}

	// Owned: the asked products a test set as owned. Prices: none, there is no catalogue.
	public static void queryInventory(string[] productIds)
	{
		List<string> ownedIds = new List<string>();
		foreach (string id in productIds)
		{
			if (owned.Contains(id))
				ownedIds.Add(id);
		}
		UnityEngine.Engine.After(answerDelay, () =>
		{
			UnityEngine.Engine.Print("store: " + (ownedIds.Count > 0 ? "owned " + string.Join(", ", ownedIds) : "nothing owned") + ", no prices");
			GoogleIABManager.RaiseQueryInventorySucceeded(ownedIds, new Dictionary<string, string>());
		});
	}

	public static void AnswerPaidForTests(bool paid)
	{
		answerPaid = paid;
	}

	public static void SetOwnedForTests(string productId)
	{
		if (!owned.Contains(productId))
			owned.Add(productId);
	}

	public static void ResetForTests()
	{
		answerPaid = false;
		owned.Clear();
	}
}

// billingNotSupportedEvent and queryInventoryFailedEvent are never raised: this store always works.
#pragma warning disable 0067
public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<List<string>, Dictionary<string, string>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
#pragma warning restore 0067

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void RaisePurchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(productId);
	}

	internal static void RaisePurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}

	internal static void RaiseQueryInventorySucceeded(List<string> ownedIds, Dictionary<string, string> prices)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(ownedIds, prices);
	}
}
