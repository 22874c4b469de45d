/*
 * Wraps Android in-app billing for one ad-removal product. init registers the product and the
 * billing callbacks, then connects to the store. Once setup succeeds, product details are
 * requested; when they arrive, isInited becomes true and an earlier purchase of the product turns
 * ads off. purchase and consume pass the SKU on to the billing client. Their results come back
 * through OnProductPurchased and OnProductConsumed, which show a dialog and close the loading
 * overlay.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class GPaymnetManager : MonoBehaviour 
{

    public const string NO_ADS = "com.alvaro.brickybreak.noads";
    private static Dictionary<string, int> PRODUCT_TO_COINS_MAP;
    /// <summary>
    /// Set only in OnRetrieveProductsFinised after product details load successfully, so it stays
    /// false if either connection or retrieval fails.
    /// </summary>
    static bool _isInited = false;

	/// <summary>
	/// Call this once before purchase or consume, because each call subscribes the purchase and
	/// consume handlers again and each result would then be handled once per subscription.
	/// </summary>
	public static void init() 
	{
		//add all avalable products before initilization process
		AndroidInAppPurchaseManager.Client.AddProduct(NO_ADS);
        
		//init billing events
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;


		//connecting to google play store 
		//you need to past here your products licence key that you will get in google play devlopers console
		AndroidInAppPurchaseManager.Client.Connect("YOUR_BASE64_LICENSE_KEY");
	}

	public static void purchase(string SKU) 
	{
		AndroidInAppPurchaseManager.Client.Purchase (SKU);
		
	}

	public static void consume(string SKU) 
	{
		AndroidInAppPurchaseManager.Client.Consume(SKU);
	}

	public static bool isInited
	{
		get
		{
			return _isInited;
		}
	}
	
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) 
	{
		Debug.Log(purchase.SKU);

		switch (purchase.SKU) 
		{
            // Removing ads both saves the preference and hides any banner already on screen.
            case NO_ADS:
                LocalPlayerPrefs.instance.AdsEnabled = false;
                AdsManager.instance.HideBanner();
                break;
		}
	}

	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) 
	{

	}
	

	private static void OnProductPurchased(BillingResult result) 
	{
		if(result.isSuccess) 
		{
			// The success dialog always reports ads removed, because that is the only product
			// handled in OnProcessingPurchasedProduct.
			AndroidMessage.Create(MyLocale.instance.Succes, MyLocale.instance.AdsRemoved);
			OnProcessingPurchasedProduct(result.purchase);
		} 
		else
		{
			AndroidMessage.Create(MyLocale.instance.TransactionFailed, MyLocale.instance.TryAgainLater);
		}
		
		Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
		// The overlay closes on success and on failure alike, so the UI never stays blocked.
		MySceneManager.instance.CloseLoadingOverlay();
	}

	private static void OnProductConsumed(BillingResult result) 
	{

		if(result.isSuccess) 
		{
			AndroidMessage.Create("Product Consumed", result.purchase.SKU +"\n Full Response: " + result.purchase.OriginalJson);
			OnProcessingConsumeProduct(result.purchase);	
		} 
		else 
		{
			AndroidMessage.Create("Product Cousume Failed", result.response.ToString() + " " + result.message);
		}
		
		Debug.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
		MySceneManager.instance.CloseLoadingOverlay();
	}
	
	private static void OnBillingConnected(BillingResult result) 
	{
		// Unsubscribes itself so that a later setup event does not start product retrieval again.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if(result.isSuccess) 
		{	
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		}

		Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
		MySceneManager.instance.CloseLoadingOverlay();
	}
	
	private static void OnRetrieveProductsFinised(BillingResult result) 
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		if(result.isSuccess) 
		{
			_isInited = true;
			
			// Reads the store inventory on every start, so an earlier purchase switches ads off
			// without buying again.
			if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(NO_ADS))
			{
                LocalPlayerPrefs.instance.AdsEnabled = false;
                AdsManager.instance.HideBanner();
			}
			
			Debug.Log("Loaded products names");
			foreach(GoogleProductTemplate tpl in AndroidInAppPurchaseManager.Client.Inventory.Products) 
			{
				Debug.Log(tpl.Title);
				Debug.Log(tpl.OriginalJson);
			}
			
		} else {
			Debug.Log("Connection Responce " + result.response.ToString() + " " + result.message);
		}
		MySceneManager.instance.CloseLoadingOverlay();
	}
	 
}
