// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service is not rebuilt. Nothing is ever
// paid here; the types below carry what the game reads from a purchase.
namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason
	{
		PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
	}

	public class Product
	{
		public string receipt;
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}
}
