using UnityEngine;

/// <summary>
/// Buys one product through Google Play, calls back the outcome and removes itself.
/// </summary>
public class androidPurchase : Purchase
{
	// Shop sets the product and callbacks right after AddComponent, so the work starts here.
	void Start()
	{
		GooglePlayHelper.onGoogleIABInitSuccess += InitSuccess;
		GooglePlayHelper.onGoogleIABInitFail += InitFail;
		GooglePlayHelper.Initialize();
	}

	void InitSuccess()
	{
		Unsubscribe();
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
		GoogleIAB.purchaseProduct(productId);
	}

	void InitFail(string error)
	{
		Unsubscribe();
		if (OnFail != null)
			OnFail("billing_not_supported");
		Destroy(this);
	}

	void PurchaseSucceeded(string boughtId)
	{
		Unsubscribe();
		if (OnSuccess != null)
			OnSuccess(boughtId);
		Destroy(this);
	}

	void PurchaseFailed(string error)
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
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
	}
}
