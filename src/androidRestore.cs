using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Asks Google Play which of the products are owned, calls back the outcome and removes itself.
/// </summary>
public class androidRestore : Restore
{
	public string[] products;

	// Shop sets the products and callbacks right after AddComponent, so the work starts here.
	void Start()
	{
		GooglePlayHelper.onGoogleIABInitSuccess += InitSuccess;
		GooglePlayHelper.onGoogleIABInitFail += InitFail;
		GooglePlayHelper.Initialize();
	}

	void InitSuccess()
	{
		Unsubscribe();
		GoogleIABManager.queryInventorySucceededEvent += QuerySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += QueryFailed;
		GoogleIAB.queryInventory(products);
	}

	void InitFail(string error)
	{
		Unsubscribe();
		if (OnFail != null)
			OnFail("billing_not_supported");
		Destroy(this);
	}

	//Only our own products count, each owned one is restored before the success
	void QuerySucceeded(List<string> owned, Dictionary<string, string> prices)
	{
		Unsubscribe();
		List<string> restored = new List<string>();
		foreach (string id in products)
		{
			if (owned.Contains(id))
				restored.Add(id);
		}

		if (restored.Count > 0)
		{
			foreach (string id in restored)
			{
				if (ProductRestored != null)
					ProductRestored(id);
			}
			if (OnSuccess != null)
				OnSuccess();
		}
		else if (OnFail != null)
		{
			OnFail("no product owned");
		}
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
