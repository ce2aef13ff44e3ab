/*
 * Wraps Unity IAP as a static state machine. setProduct registers every product as consumable and
 * starts initialization, buy moves the state to BUY, and the store callbacks move it to
 * CHECK_RECEIPT or ERROR. Purchases are left pending with the store and collected in a static
 * list. The caller confirms each one with confirmPendingPurchase after checking it, then returns
 * to WAIT with finishCheckReceipt. The listener instance only writes the callbacks into the static
 * fields.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

//--------------------------------------------
// 課金ストア( Unity IAP )
//--------------------------------------------
public class UnityStore : IStoreListener
{
	public enum STORE_STATE
	{
		INITIALIZE,		// 初期化中
		WAIT,			// 待機
		BUY,			// 購入中
		CHECK_RECEIPT,	// レシート確認待ち
		ERROR,			// エラー
	}

	static STORE_STATE				m_state;
	static PurchaseFailureReason	m_failureReason;
	/// <summary>
	/// Stays null until OnInitialized runs, so calling buy or confirmPendingPurchase earlier
	/// dereferences null.
	/// </summary>
	static IStoreController			m_controller;
	static List<PurchaseEventArgs>	m_peaList = new List<PurchaseEventArgs>();	// 未消費の購入

	//--------------------------------------------
	// シーン開始時
	//--------------------------------------------
	public static void initialize()
	{
		m_state = STORE_STATE.INITIALIZE;
	}

	//--------------------------------------------
	// 商品を登録してストアを初期化
	//--------------------------------------------
	public static void setProduct(List<PayProductInfo> list)
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		for(int i = 0; i < list.Count; i++)
		{
			// Every product is registered as Consumable, whatever it is.
			builder.AddProduct(list[i].m_productID, ProductType.Consumable);
		}
		// Initialization finishes later through the listener callbacks, not on return.
		UnityPurchasing.Initialize(new UnityStore(), builder);
	}

	//--------------------------------------------
	// 購入( payload はサーバーで照合する )
	//--------------------------------------------
	public static void buy(string productID, string payload)
	{
		m_state = STORE_STATE.BUY;
		m_controller.InitiatePurchase(productID, payload);
	}

	public static void confirmPendingPurchase(PurchaseEventArgs e)	{ m_controller.ConfirmPendingPurchase(e.purchasedProduct); }
	public static void finishCheckReceipt()							{ m_state = STORE_STATE.WAIT; }
	public static void resetError()									{ m_state = STORE_STATE.WAIT; }

	public static STORE_STATE getState()							{ return m_state; }
	public static PurchaseFailureReason getPurchaseFailureReason()	{ return m_failureReason; }
	public static int getPurcheseEventCount()						{ return m_peaList.Count; }
	public static List<PurchaseEventArgs> getPurcheseEventList()	{ return m_peaList; }

	//--------------------------------------------
	// IStoreListener
	//--------------------------------------------
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_controller	= controller;
		// If purchases already arrived, the state goes straight to CHECK_RECEIPT so they get
		// checked before anything else.
		m_state			= m_peaList.Count > 0 ? STORE_STATE.CHECK_RECEIPT : STORE_STATE.WAIT;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		m_peaList.Add(e);
		m_state = STORE_STATE.CHECK_RECEIPT;
		// Pending keeps the transaction open in Unity IAP; it is delivered again on a later launch
		// until ConfirmPendingPurchase is called for it.
		return PurchaseProcessingResult.Pending;	// サーバーで確認後に消費
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		// The reason is kept for getPurchaseFailureReason, and ERROR remains until resetError
		// returns the state to WAIT.
		m_failureReason	= reason;
		m_state			= STORE_STATE.ERROR;
	}
}
