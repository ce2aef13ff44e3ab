//--------------------------------------------
// ウェブビューからのメッセージ( "命令" または "命令:項目" )
//--------------------------------------------
public class WebviewMsgReciver
{
	/// <summary>
	/// Only the latest message is held; a new receive overwrites an unread order and its item.
	/// </summary>
	static string	m_order = string.Empty;
	static string	m_item = string.Empty;

	//--------------------------------------------
	// ウェブビューのプラグインから呼ばれる
	//--------------------------------------------
	public static void receive(string msg)
	{
		// Splits at the first colon only: "open:a:b" gives order "open" and item "a:b", and no
		// colon leaves the item empty.
		int i	= msg.IndexOf(':');
		m_order	= i < 0 ? msg : msg.Substring(0, i);
		m_item	= i < 0 ? string.Empty : msg.Substring(i + 1);
	}

	//--------------------------------------------
	// 命令が来ていれば受け取る( 項目はそのまま残す )
	//--------------------------------------------
	public static bool checkOrder(string order)
	{
		// A match clears the order, so a second check for the same order returns false.
		if(m_order != order)	return false;
		m_order = string.Empty;
		return true;
	}

	public static string getOrderItem()	{ return m_item; }

	public static void resetOrder()
	{
		m_order	= string.Empty;
		m_item	= string.Empty;
	}
}
