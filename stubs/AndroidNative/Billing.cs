// Stand-in for the Android Native plug-in's Google Play billing (no store here); written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace SA.Android.BillingV3
{
	public class GoogleProductTemplate
	{
		public string SKU;
		public string Title;
		public string Description;
		public string LocalizedPrice;
		public float Price;
		public string PriceCurrencyCode;
	}

	public class GooglePurchaseTemplate
	{
		public string SKU;
		public string orderId;
		public string originalJson;
	}

	public class BillingResult
	{
		public readonly bool isSuccess;
		public readonly GooglePurchaseTemplate purchase;

		internal BillingResult(bool isSuccess, GooglePurchaseTemplate purchase = null)
		{
			this.isSuccess = isSuccess;
			this.purchase = purchase;
		}
	}

	public class AndroidInventory
	{
		public List<GoogleProductTemplate> Products { get; } = new List<GoogleProductTemplate>();

		public GoogleProductTemplate GetProductDetails(string sku) { return Products.Find(p => p.SKU == sku); }

		public bool IsProductPurchased(string sku) { return AndroidInAppPurchaseManager.paid.Contains(sku); }
	}

	public class AndroidInAppPurchaseManager : MonoBehaviour
	{
		static readonly List<GoogleProductTemplate> catalog = new List<GoogleProductTemplate>();
		internal static readonly HashSet<string> paid = new HashSet<string>();
		static AndroidInAppPurchaseManager instance;
		static int orders;

		public static event Action<BillingResult> ActionBillingSetupFinished;
		public static event Action<BillingResult> ActionRetrieveProducsFinished;
		public static event Action<BillingResult> ActionProductPurchased;
		public static event Action<BillingResult> ActionProductConsumed;

		public static AndroidInAppPurchaseManager Instance
		{
			get
			{
				if (instance == null)
					instance = new GameObject("AndroidInAppPurchaseManager").AddComponent<AndroidInAppPurchaseManager>();
				return instance;
			}
		}

		public AndroidInventory Inventory { get; } = new AndroidInventory();

		public bool IsInventoryLoaded { get; private set; }

		/// <summary>Host: a product of the store's catalog; Price is the number in localPrice (e.g. "$0.99").</summary>
		public static void AddProduct(string sku, string localPrice, string title, string currencyCode = "USD", string description = "")
		{
			float.TryParse(Regex.Match(localPrice, @"\d+([.,]\d+)?").Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out float price);
			catalog.Add(new GoogleProductTemplate { SKU = sku, Title = title, Description = description, LocalizedPrice = localPrice, Price = price, PriceCurrencyCode = currencyCode });
		}

		/// <summary>Test only: the player owns this product from now on.</summary>
		public static void MarkPaidForTest(string sku) { paid.Add(sku); }

		/// <summary>
		/// Reports a successful setup at once without connecting to any store, unlike Google Play
		/// billing, which connects first and reports the setup result asynchronously.
		/// </summary>
		public void LoadStore()
		{
			Console.WriteLine("[store] billing set up");
			ActionBillingSetupFinished?.Invoke(new BillingResult(true));
		}

		public void RetrieveProducDetails()
		{
			Inventory.Products.Clear();
			Inventory.Products.AddRange(catalog);
			IsInventoryLoaded = true;
			Console.WriteLine($"[store] products: {string.Join(", ", catalog.ConvertAll(p => $"{p.SKU} {p.LocalizedPrice}"))}");
			ActionRetrieveProducsFinished?.Invoke(new BillingResult(true));
		}

		/// <summary>
		/// Succeeds only for a SKU passed to MarkPaidForTest, shows no purchase dialog, and raises
		/// ActionProductPurchased before returning; on Google Play the player goes through the
		/// purchase dialog and the result arrives later.
		/// </summary>
		public void Purchase(string sku)
		{
			bool ok = paid.Contains(sku);
			Console.WriteLine($"[store] purchase {sku}: {(ok ? "paid" : "not paid")}");
			GooglePurchaseTemplate purchase = new GooglePurchaseTemplate { SKU = sku };
			if (ok)
			{
				purchase.orderId = $"GPA.{++orders:0000}";
				purchase.originalJson = $"{{\"orderId\":\"{purchase.orderId}\",\"productId\":\"{sku}\",\"purchaseState\":0}}";
			}
			ActionProductPurchased?.Invoke(new BillingResult(ok, purchase));
		}

		public void Consume(string sku)
		{
			bool ok = paid.Remove(sku);
			Console.WriteLine($"[store] consume {sku}: {(ok ? "consumed" : "not owned")}");
			ActionProductConsumed?.Invoke(new BillingResult(ok, new GooglePurchaseTemplate { SKU = sku }));
		}

		internal static void Reset()
		{
			catalog.Clear();
			paid.Clear();
			instance = null;
			orders = 0;
			ActionBillingSetupFinished = null;
			ActionRetrieveProducsFinished = null;
			ActionProductPurchased = null;
			ActionProductConsumed = null;
		}
	}
}
