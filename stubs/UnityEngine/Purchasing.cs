// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service is not rebuilt. Initialisation always
// succeeds; every purchase fails with PaymentDeclined unless a test sets UnityPurchasing.testPays, and then
// it is granted at once with a Google Play style receipt (developerPayload is the buyer's payload).
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason
	{
		PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
	}

	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Pending }

	public class Product
	{
		public string receipt;
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		void InitiatePurchase(string productId, string payload);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type) { return this; }
	}

	public static class UnityPurchasing
	{
		public static bool testPays = false;	// set by a test only: purchases are then granted
		static int s_order;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized(new Controller { m_listener = listener }, null);
		}

		class Controller : IStoreController
		{
			public IStoreListener m_listener;

			public void InitiatePurchase(string productId, string payload)
			{
				if (!testPays) { m_listener.OnPurchaseFailed(new Product(), PurchaseFailureReason.PaymentDeclined); return; }
				string order = "GPA.stand-in." + (++s_order);
				string json = JsonSerializer.Serialize(new { orderId = order, productId, developerPayload = payload });
				string receipt = JsonSerializer.Serialize(new { Store = "GooglePlay", TransactionID = order, Payload = JsonSerializer.Serialize(new { json, signature = "" }) });
				m_listener.ProcessPurchase(new PurchaseEventArgs(new Product { receipt = receipt }));
			}

			public void ConfirmPendingPurchase(Product product) { }
		}
	}
}
