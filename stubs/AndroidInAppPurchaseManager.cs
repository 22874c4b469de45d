// Stand-in for the Android in-app billing plugin (not the store): answers on a later frame, lists
// the products added, owns nothing until a paid purchase, and answers every purchase unpaid unless
// a test's own call has set PayForTest.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager
{
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	/// <summary>Only a test sets this; nothing in the game or the host does.</summary>
	public static bool PayForTest;

	static AndroidInAppPurchaseManager client = new AndroidInAppPurchaseManager();
	AndroidInventory inventory = new AndroidInventory();
	List<string> added = new List<string>();

	public static AndroidInAppPurchaseManager Client
	{
		get { return client; }
	}

	public AndroidInventory Inventory
	{
		get { return inventory; }
	}

	public void AddProduct(string sku)
	{
		if (!added.Contains(sku))
			added.Add(sku);
	}

	public void Connect(string base64LicenseKey)
	{
		Answer(delegate { return ActionBillingSetupFinished; }, new BillingResult(true, 0, "Setup successful.", null));
	}

	public void RetrieveProducDetails()
	{
		inventory.Products.Clear();
		foreach (string sku in added)
			inventory.Products.Add(new GoogleProductTemplate(sku));
		Answer(delegate { return ActionRetrieveProducsFinished; }, new BillingResult(true, 0, "Inventory refresh successful.", null));
	}

	public void Purchase(string sku)
	{
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate(sku);
		if (PayForTest)
			inventory.owned.Add(sku);
		Answer(delegate { return ActionProductPurchased; }, PayForTest
			? new BillingResult(true, 0, "Success", purchase)
			: new BillingResult(false, 1, "User canceled.", purchase));
	}

	public void Consume(string sku)
	{
		bool owned = inventory.owned.Remove(sku);
		Answer(delegate { return ActionProductConsumed; }, owned
			? new BillingResult(true, 0, "Successful consume of sku " + sku, new GooglePurchaseTemplate(sku))
			: new BillingResult(false, 8, "Item not owned.", null));
	}

	static void Answer(Func<Action<BillingResult>> handlers, BillingResult result)
	{
		Engine.Later(delegate
		{
			Action<BillingResult> handler = handlers();
			if (handler != null)
				handler(result);
		});
	}
}

public class AndroidInventory
{
	internal List<string> owned = new List<string>();
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();

	public bool IsProductPurchased(string sku)
	{
		return owned.Contains(sku);
	}
}

public class BillingResult
{
	public bool isSuccess;
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(bool isSuccess, int response, string message, GooglePurchaseTemplate purchase)
	{
		this.isSuccess = isSuccess;
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string OriginalJson;

	public GooglePurchaseTemplate(string sku)
	{
		SKU = sku;
		OriginalJson = "{\"productId\":\"" + sku + "\"}";
	}
}

public class GoogleProductTemplate
{
	public string Title;
	public string OriginalJson;

	public GoogleProductTemplate(string sku)
	{
		Title = sku;
		OriginalJson = "{\"productId\":\"" + sku + "\",\"type\":\"inapp\"}";
	}
}

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		Debug.Log(title + ": " + message);
		return new AndroidMessage();
	}
}
