// Stand-in for the app store's billing service (not rebuilt). It answers unpaid: the catalogue is
// echoed back with its prices, every purchase fails as cancelled and nothing is restored. Only a
// test's own call to ApprovePurchasesForTest makes purchases go through.
using System;
using System.Linq;
using UnityEngine;

namespace Billing
{
	[Serializable]
	public class Product
	{
		public string productId;
		public float price;
		public string currency = "USD";
		public string priceText { get { return price.ToString("0.00") + " " + currency; } }
	}

	public enum PurchaseState { Approved, Cancelled }

	public static class Store
	{
		static Product[] catalogue = new Product[0];
		static bool approve;

		/// <summary>For tests only: purchases after this call are approved.</summary>
		public static void ApprovePurchasesForTest(bool value) { approve = value; }

		/// <summary>Opens the store for these products; it answers in a later frame.</summary>
		public static void Initialize(Product[] products, Action<Product[]> onReady)
		{
			catalogue = products;
			Host.Post(() => onReady(catalogue));
		}

		public static void Purchase(string productId, Action<string, PurchaseState, string> onResult)
		{
			Product product = catalogue.FirstOrDefault(p => p.productId == productId);
			PurchaseState state = approve && product != null ? PurchaseState.Approved : PurchaseState.Cancelled;
			string receipt = state == PurchaseState.Approved ? Guid.NewGuid().ToString("N") : null;
			Debug.Log("[Store] purchase " + productId + ": " + state);
			Host.Post(() => onResult(productId, state, receipt));
		}

		public static void Restore(Action<bool, string[]> onResult)
		{
			Debug.Log("[Store] restore: nothing purchased");
			Host.Post(() => onResult(true, new string[0]));
		}
	}
}
