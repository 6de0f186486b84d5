// Stand-in for the Android in-app billing plug-in (namespace UnionAssets.FLE): not rebuilt. The
// store answers at once with the events the game listens for. It answers unpaid: a purchase
// fails and nothing is owned, unless a test's own call marks the SKU as paid. The key handed to
// loadStore is not checked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnionAssets.FLE {
	public class CEvent {
		public readonly object data;
		public CEvent(object data) { this.data = data; }
	}

	public class BillingResult {
		public readonly bool isSuccess;
		public readonly GooglePurchaseTemplate purchase;
		public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase) { this.isSuccess = isSuccess; this.purchase = purchase; }
	}

	public class GooglePurchaseTemplate {
		public string SKU;
	}

	public class GoogleProductTemplate {
		public string SKU;
	}

	public class AndroidInventory {
		public readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
		internal readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
		public bool IsProductPurchased(string SKU) { return purchases.Any(p => p.SKU == SKU); }
	}

	public class AndroidInAppPurchaseManager {
		public static AndroidInAppPurchaseManager instance = new AndroidInAppPurchaseManager();
		public readonly AndroidInventory inventory = new AndroidInventory();
		private readonly List<string> productIds = new List<string>();
		private readonly List<(string, Action<CEvent>)> listeners = new List<(string, Action<CEvent>)>();
		private readonly HashSet<string> paid = new HashSet<string>();

		public void addProduct(string SKU) { productIds.Add(SKU); }
		public void addEventListener(string eventName, Action<CEvent> handler) { listeners.Add((eventName, handler)); }
		public void removeEventListener(string eventName, Action<CEvent> handler) { listeners.Remove((eventName, handler)); }

		public void loadStore(string base64EncodedPublicKey) { dispatch("on_billing_setup_finished", new BillingResult(true, null)); }

		public void retrieveProducDetails() {
			inventory.products.Clear();
			inventory.products.AddRange(productIds.Select(id => new GoogleProductTemplate { SKU = id }));
			dispatch("on_retrieve_produc_finished", new BillingResult(true, null));
		}

		public void purchase(string SKU) {
			GooglePurchaseTemplate bought = paid.Contains(SKU) ? new GooglePurchaseTemplate { SKU = SKU } : null;
			if(bought != null) inventory.purchases.Add(bought);
			dispatch("on_product_purchased", new BillingResult(bought != null, bought));
		}

		public void consume(string SKU) { inventory.purchases.RemoveAll(p => p.SKU == SKU); }

		// called by tests alone: the payment for this SKU goes through
		public void markAsPaid(string SKU) { paid.Add(SKU); }

		private void dispatch(string eventName, BillingResult result) {
			foreach((string name, Action<CEvent> handler) in listeners.Where(l => l.Item1 == eventName).ToArray()) handler(new CEvent(result));
		}
	}
}
