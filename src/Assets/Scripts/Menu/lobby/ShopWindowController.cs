//----------------------------------------------------------
//	ショップウィンドウの操作 (本体 ShopWindowObj は CommonScene が持つ)
//	開いている間はシーンのボタンとスクロールを退避し、閉じたら戻してすべて起こす (購入処理で止めたメニューボタンも)
//----------------------------------------------------------
public class ShopWindowController
{
	/// <summary>
	/// One key names both saved lists, so open and close must pair: open saves under it, and close
	/// restores and then deletes it.
	/// </summary>
	const string KEEP_KEY = "ショップウィンドウ用一時保存";

	/// <summary>
	/// Set from outside; while it is null, open and close do nothing, checkOpen reports false and
	/// checkClose reports true.
	/// </summary>
	public static ShopWindowObj m_shopWindowObj = null;

	// data は種別ごとに MerchantData (GOLD～SPHERE_PAY) / ShopData (OPEN) / 文字列 (OK, CLOSE, BUY_SPHERE)
	public static void open(ShopWindowObj.TYPE type, object data)
	{
		if (m_shopWindowObj == null) { return; }

		// Buttons are kept before they sleep, while scrolls sleep before they are kept; both
		// managers are reset last, before the window opens.
		ButtonManager.keepList(KEEP_KEY);
		ButtonManager.sleepAll(true);
		ButtonManager.reset();
		ScrollManager.sleepAll(true);
		ScrollManager.keepList(KEEP_KEY);
		ScrollManager.reset();

		// data must match the cast for its type or an InvalidCastException is thrown; a type not
		// listed opens nothing but leaves the scene saved and asleep until close.
		switch (type)
		{
			case ShopWindowObj.TYPE.GOLD:			m_shopWindowObj.openGold((MerchantData)data); break;
			case ShopWindowObj.TYPE.CRYSTAL:		m_shopWindowObj.openCrystal((MerchantData)data); break;
			case ShopWindowObj.TYPE.SPHERE_FREE:	m_shopWindowObj.openSphereFree((MerchantData)data); break;
			case ShopWindowObj.TYPE.SPHERE_PAY:		m_shopWindowObj.openSpherePay((MerchantData)data); break;
			case ShopWindowObj.TYPE.OPEN:			m_shopWindowObj.openShop((ShopData)data); break;
			case ShopWindowObj.TYPE.OK:				m_shopWindowObj.openOK((string)data); break;
			case ShopWindowObj.TYPE.CLOSE:			m_shopWindowObj.openClose((string)data); break;
			case ShopWindowObj.TYPE.BUY_SPHERE:		m_shopWindowObj.openBuySphere((string)data); break;
		}
	}

	public static void close()
	{
		if (m_shopWindowObj == null) { return; }

		// The window closes first; then buttons and scrolls are restored, woken and their saved
		// lists dropped.
		m_shopWindowObj.close();
		ButtonManager.restoreList(KEEP_KEY, false);
		ButtonManager.sleepAll(false);
		ButtonManager.deleteList(KEEP_KEY);
		ScrollManager.restoreList(KEEP_KEY);
		ScrollManager.sleepAll(false);
		ScrollManager.deleteList(KEEP_KEY);
	}

	public static bool checkOpen()
	{
		return m_shopWindowObj != null && m_shopWindowObj.checkOpen();
	}

	public static bool checkClose()
	{
		// A missing window counts as closed, so callers waiting for close do not stall.
		return m_shopWindowObj == null || m_shopWindowObj.checkClose();
	}
}
