// Stand-in for the OpenIAB in-app billing SDK. The store answers unpaid: a purchase fails with
// BILLING_UNAVAILABLE (3) and a consume fails. Only a test's own call (internal) sets it paid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP }
	public enum SearchStrategy { INSTALLER, BEST_FIT, INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
		public SearchStrategy storeSearchStrategy;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class SkuDetails
	{
		public string Sku;
		public string Price;
	}

	public class Inventory
	{
		readonly Dictionary<string, SkuDetails> details = new Dictionary<string, SkuDetails>();
		internal Inventory(IEnumerable<string> skus)
		{
			foreach (string sku in skus) details[sku] = new SkuDetails { Sku = sku, Price = OpenIAB.PriceOf(sku) };
		}
		public SkuDetails GetSkuDetails(string sku) { return details[sku]; }
	}

	public class Purchase
	{
		public string OrderId;
		public string PackageName;
		public string Sku;
		public int PurchaseState;
		public long PurchaseTime;
		public string Token;

		internal Purchase() { }
		public Purchase(string json)
		{
			var d = JsonSerializer.Deserialize<Dictionary<string, string>>(json);
			OrderId = d["OrderId"];
			PackageName = d["PackageName"];
			Sku = d["Sku"];
			PurchaseState = int.Parse(d["PurchaseState"]);
			PurchaseTime = long.Parse(d["PurchaseTime"]);
			Token = d["Token"];
		}
		public string Serialize()
		{
			return JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "OrderId", OrderId }, { "PackageName", PackageName }, { "Sku", Sku },
				{ "PurchaseState", PurchaseState.ToString() }, { "PurchaseTime", PurchaseTime.ToString() }, { "Token", Token } });
		}
		public override string ToString() { return "Purchase " + Sku + " " + OrderId; }
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void InventoryReady(Inventory inventory) { queryInventorySucceededEvent?.Invoke(inventory); }
		internal static void Purchased(Purchase p) { purchaseSucceededEvent?.Invoke(p); }
		internal static void PurchaseFailed(int code, string message) { purchaseFailedEvent?.Invoke(code, message); }
		internal static void Consumed(Purchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
		internal static void ConsumeFailed(string message) { consumePurchaseFailedEvent?.Invoke(message); }
	}

	public static class OpenIAB
	{
		// Set only by a test's own call.
		internal static bool paid;
		static int orders;

		internal static string PriceOf(string sku)
		{
			switch (sku.Substring(sku.LastIndexOf('.') + 1))
			{
				case "allset": return "$2.99";
				case "powerset":
				case "timeset": return "$0.99";
				default: return "$1.99";
			}
		}

		/// <summary>
		/// Does nothing here; in OpenIAB it maps the app's SKU to the store's own SKU.
		/// </summary>
		public static void mapSku(string sku, string storeName, string storeSku) { }
		/// <summary>
		/// The options are ignored and billingSupportedEvent fires inside this call, as every event
		/// of this stub fires inside its call; OpenIAB connects to a store and reports later.
		/// </summary>
		public static void init(Options options) { OpenIABEventManager.BillingSupported(); }
		/// <summary>
		/// No store is asked: every SKU gets details with a fixed price from PriceOf.
		/// </summary>
		public static void queryInventory(string[] skus) { OpenIABEventManager.InventoryReady(new Inventory(skus)); }

		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (!paid)
			{
				OpenIABEventManager.PurchaseFailed(3, "Billing unavailable: the purchase was not paid");
				return;
			}
			orders++;
			OpenIABEventManager.Purchased(new Purchase {
				OrderId = "order." + orders, PackageName = "game.package", Sku = sku, PurchaseState = 0,
				PurchaseTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), Token = "token." + sku + "." + orders });
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (paid) OpenIABEventManager.Consumed(purchase);
			else OpenIABEventManager.ConsumeFailed("Consume failed: the purchase was not paid");
		}
	}
}
