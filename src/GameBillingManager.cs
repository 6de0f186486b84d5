/*
 * Registers four ad-free products with the Android purchase manager and turns any successful or
 * already-owned purchase of them into the stored ad-free flag. init adds the products and
 * listeners, then loads the store. The billing-setup callback removes itself and, on success,
 * requests product details. That callback also removes itself, checks the inventory and marks the
 * class inited. All state is static, so it is shared by every caller.
 */
using UnityEngine;
using System.Collections.Generic;
using UnionAssets.FLE;



//Easy example how to implement Products and subscription purchasing


public class GameBillingManager : MonoBehaviour {
	
	//google example sku
	public const string AD_FREE1 	   				= 	"ad_free1";
	public const string AD_FREE2   					= 	"ad_free2";
	public const string AD_FREE3  	   				= 	"ad_free3";
	public const string AD_FREE4   					= 	"ad_free4";


	private static bool _isInited = false;

	private static bool ListnersAdded = false;

	private static Dictionary<string, int> _shopData;

	/// <summary>
	/// The ListnersAdded guard means repeated calls, such as GUIManager calling this each time the
	/// support screen opens, add no duplicate products or listeners.
	/// </summary>
	public static void init() {
		if(ListnersAdded) {
			return;
		}

		//adding products
		AndroidInAppPurchaseManager.instance.addProduct(AD_FREE1  );
		AndroidInAppPurchaseManager.instance.addProduct(AD_FREE2  );
		AndroidInAppPurchaseManager.instance.addProduct(AD_FREE3);
		AndroidInAppPurchaseManager.instance.addProduct(AD_FREE4);

		//listen for purchase events
		AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased", OnProductPurchased);
		AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);


		// Setup completes later, through OnBillingConnected, so the guard flag below is set before
		// billing is actually connected.
		AndroidInAppPurchaseManager.instance.loadStore("YOUR_GOOGLE_PLAY_LICENSE_KEY");


		ListnersAdded = true;
	}

	//--------------------------------------
	//  PUBLIC METHODS
	//--------------------------------------
 		
	public static void purchase(string SKU) {
		AndroidInAppPurchaseManager.instance.purchase(SKU);
	}

	public static void consume(string SKU) {
		AndroidInAppPurchaseManager.instance.consume(SKU);
	}

	/// <summary>
	/// True only after product details were retrieved successfully; a failed setup or retrieval
	/// leaves it false.
	/// </summary>
	public static bool isInited {
		get { return _isInited;}
	}

	


	
	//--------------------------------------
	//  EVENTS
	//--------------------------------------

	//this is how we can evaluate users purchasing
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		// All four SKUs lead to the same result, and any other SKU does nothing.
		switch(purchase.SKU) {
		case AD_FREE1:
			GameData.EnableAdsFree();
			break;
		case AD_FREE2:
			GameData.EnableAdsFree();
			break;
		case AD_FREE3:
			GameData.EnableAdsFree();
			break;
		case AD_FREE4:
			GameData.EnableAdsFree();
			break;
			
		}
	}

	private static void OnProductPurchased(CEvent e) {
		// Only successful results reach the SKU switch; failed purchases change nothing.
		BillingResult result = e.data as BillingResult;
		
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
		} else {
		}
	}


	private static void OnBillingConnected(CEvent e) {
		BillingResult result = e.data as BillingResult;
		
		
		// Removing the listener before checking the result means each registration handles setup
		// exactly once, whether it succeeded or not.
		AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
		
		if(result.isSuccess) {
			//the manager is initilaized, lets try to update the store items prices
			//to retrive prices, names, and descriptions wait before the retrieve products finished event is dispatched
			
			AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", OnRetrieveProductsFinised);
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();
			
		} else {

		}
	}

	private static void OnRetrieveProductsFinised(CEvent e) {
		BillingResult result = e.data as BillingResult;
		
		AndroidInAppPurchaseManager.instance.removeEventListener("on_retrieve_produc_finished", OnRetrieveProductsFinised);
		
		if(result.isSuccess) {
			
			UpdateStoreData();
			_isInited = true;
		} else {

		}
	}
	
	private static void UpdateStoreData() {



		foreach(GoogleProductTemplate tpl in AndroidInAppPurchaseManager.instance.inventory.products) {
		}

		

		// Restores the ad-free state from products already owned; owning several SKUs rewrites the
		// same flag, with the same effect as owning one.
		if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(AD_FREE1)) {
			GameData.EnableAdsFree();
		}
		if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(AD_FREE2)) {
			GameData.EnableAdsFree();
		}
		if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(AD_FREE3)) {
			GameData.EnableAdsFree();
		}
		if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(AD_FREE4)) {
			GameData.EnableAdsFree();
		}

	}
	
}
