/*
 * Starts store operations by attaching a purchase, restore or price-getter component to its own
 * GameObject and wiring the caller's callbacks to it. A lazily found or created singleton is
 * shared by all callers. productPrices maps product ids to prices and is seeded in Awake with the
 * single "gp_version_complete" id and a null price. Restore copies its keys, and the price getter
 * receives the same dictionary to fill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Shop : MonoBehaviour
{
	
	static private Shop _shopInstance = null;
	
	static public Shop instance  
	{ 
		get 
		{
		    if (_shopInstance == null)
			{
		        // Looks for an existing Shop in the scene first. Otherwise it creates "_Shop",
		        // which survives scene loads, and AddComponent runs Awake immediately so
		        // productPrices is ready.
		        _shopInstance = FindObjectOfType(typeof(Shop)) as Shop;

		        if (_shopInstance == null) 
				{
					GameObject container = new GameObject("_Shop");
		            DontDestroyOnLoad(container);
		            _shopInstance = container.AddComponent<Shop>();
		        }
		    }
		    return _shopInstance;
		} 
	}
	
	/// <summary>
	/// Gets the product prices.
	/// </summary>
	/// <value>
	/// The product prices from the store. Only will be not null after calling GetPrices at least one time
	/// </value>
	public Dictionary<string,string> productPrices
	{
		get;
		protected set;
	}

	public void Purchase(string productId,
			System.Action<string> complete,
			System.Action<string> fail,
			System.Action<string> canceled)
	{
		
		// Each call adds a new androidPurchase component. Callbacks are assigned rather than
		// added, so a null argument leaves that component's own default.
		androidPurchase purchase = this.gameObject.AddComponent<androidPurchase>();
		purchase.productId = productId;
		
		if (complete != null)
            purchase.OnSuccess = complete;
		
		if (fail != null)
            purchase.OnFail = fail;
		
		if (canceled != null)
            purchase.OnCancelled = canceled;
	}

	private bool PricesAlreadyFetched()
	{
		// Only the first key's value is checked; with the single seeded id, this is whether the
		// full-version price is non-null. An empty dictionary returns false.
		String[] keys = new string[productPrices.Keys.Count];
		productPrices.Keys.CopyTo(keys,0);
		if(productPrices.Keys.Count > 0 && productPrices[keys[0]] != null)
			return true;
		return false;
	}
	
	public void Restore(System.Action restoreOK,
			System.Action<string> restoreFail,
			System.Action<string> productRestored)
	{
		androidRestore restore = this.gameObject.AddComponent<androidRestore>();
		// The products to restore are exactly the ids currently keyed in productPrices.
		string[] products = new string[productPrices.Keys.Count];
		productPrices.Keys.CopyTo(products,0);
		restore.products = products;
		
		if (restoreOK != null)
            restore.OnSuccess += restoreOK;
		
		if (restoreFail != null)
            restore.OnFail += restoreFail;
		
		if (productRestored != null)
            restore.ProductRestored += productRestored;
	}

	public void GetPrices(Action gotPrice,
			System.Action<string> fail)
	{
		// When a price is already cached, gotPrice runs synchronously and no getter component is
		// added.
		if (this.PricesAlreadyFetched())
		{
			if (gotPrice != null)
		        gotPrice();
		}
		else
		{
			
			androidPriceGetter getter = this.gameObject.AddComponent<androidPriceGetter>();
			// The getter receives the shared dictionary rather than a copy.
			getter.productPrices = productPrices;
			
			if (gotPrice != null)
                getter.OnSuccess += gotPrice;
			
			if (fail != null)
                getter.OnFail += fail;
		}
		
	}

	static public string fullProductIdentifier(string identifier)
	{
		return identifier;
	}

	private void Awake ()
	{
		productPrices = new Dictionary<string,string>();
		productPrices.Add(Shop.fullProductIdentifier("gp_version_complete"),null);
	}
	
	/// <summary>
	/// Returns false only for the full-version id; every other id counts as consumable.
	/// </summary>
	static public bool isConsummable (string productId)
	{
		if(productId.CompareTo("gp_version_complete") == 0)
			return false;
		return true;
	}

	private void Start(){}
}
