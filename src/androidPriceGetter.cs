using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Asks Google Play the prices of the products in productPrices, fills them in and removes itself.
/// </summary>
public class androidPriceGetter : PriceGetter
{
	// Shop sets the price map and callbacks right after AddComponent, so the work starts here.
	void Start()
	{
		GooglePlayHelper.onGoogleIABInitSuccess += InitSuccess;
		GooglePlayHelper.onGoogleIABInitFail += InitFail;
		GooglePlayHelper.Initialize();
	}

	void InitSuccess()
	{
		Unsubscribe();
		string[] products = new string[productPrices.Keys.Count];
		productPrices.Keys.CopyTo(products, 0);
		GoogleIABManager.queryInventorySucceededEvent += QuerySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += QueryFailed;
		GoogleIAB.queryInventory(products);
	}

	void InitFail(string error)
	{
		Unsubscribe();
		if (OnFail != null)
			OnFail(error);
		Destroy(this);
	}

	//Each price the store gives goes under its product id
	void QuerySucceeded(List<string> owned, Dictionary<string, string> prices)
	{
		Unsubscribe();
		foreach (KeyValuePair<string, string> price in prices)
			productPrices[price.Key] = price.Value;
		if (OnSuccess != null)
			OnSuccess();
		Destroy(this);
	}

	void QueryFailed(string error)
	{
		Unsubscribe();
		if (OnFail != null)
			OnFail(error);
		Destroy(this);
	}

	void Unsubscribe()
	{
		GooglePlayHelper.onGoogleIABInitSuccess -= InitSuccess;
		GooglePlayHelper.onGoogleIABInitFail -= InitFail;
		GoogleIABManager.queryInventorySucceededEvent -= QuerySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= QueryFailed;
	}
}
