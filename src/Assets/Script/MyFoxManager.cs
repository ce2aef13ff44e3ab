/**
 *  my fox  send 	 
 */
public class MyFoxManager
{
	public const int ACHIEVEMENT_REGIST_USER = 9321;	// 新規ユーザー登録
	public const int ACHIEVEMENT_FINISH_TUTORIAL = 9322;	// チュートリアルクリア
	public const int ACHIEVEMENT_REGIST_PURCHASE = 9323;	// 購入（イベントのeventName_purchase）

	/*
	 * Ltv 	 
	 */
	public static void sendLtv (int id)
	{
		FoxPlugin.sendLtv (id);
	}

	/// <summary>
	/// Reports a purchase as an LTV achievement. The price is sent as a decimal string with JPY as
	/// the currency, and then sendLtv is called with ACHIEVEMENT_REGIST_PURCHASE.
	/// </summary>
	public static void sendLtvPurchase (int price)
	{
		FoxPlugin.addParameter ("_currency", "JPY");
		FoxPlugin.addParameter ("_price", price.ToString ());
		sendLtv (ACHIEVEMENT_REGIST_PURCHASE);
	}

	/*
	 * Event 	 
	 */
	public static void sendEvent (string eventName)
	{
		FoxPlugin.sendEvent (eventName, null, null, 1);
	}

	/// <summary>
	/// Reports one purchase event named "purchase". Unlike sendLtvPurchase, the price is passed as
	/// an int argument, not as a string parameter.
	/// </summary>
	public static void sendEventPurchase (string itemName, int price)
	{
		FoxPlugin.sendEventPurchase ( "purchase" , null, null, null, null,
					itemName,//購入したアイテム名
					price,//購入したアイテムの決済金額
					1,//購入したアイテムの個数
					"JPY" //通貨単位 :: 日本円の場合は"JPY"
		                          );
	}

}
