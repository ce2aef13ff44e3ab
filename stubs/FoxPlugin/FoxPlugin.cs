// Stand-in for the FOX ad-measurement SDK: nothing is sent anywhere, and nothing is kept.
public static class FoxPlugin
{
	public static void addParameter(string name, string value) { }
	public static void sendLtv(int id) { }
	public static void sendEvent(string eventName, string action, string label, int value) { }
	public static void sendEventPurchase(string eventName, string action, string label, string orderId, string sku, string itemName, double price, int quantity, string currency) { }
}
