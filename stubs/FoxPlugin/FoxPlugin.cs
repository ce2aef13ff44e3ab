// Stand-in for the FOX ad-measurement SDK: nothing is sent anywhere; it records each call (sent) with the
// parameters added before it.
using System.Collections.Generic;

public static class FoxPlugin
{
	public static readonly List<string> sent = new List<string>();
	static readonly List<string> s_params = new List<string>();

	public static void addParameter(string name, string value) { s_params.Add(name + "=" + value); }
	public static void sendLtv(int id) { record("ltv " + id); }
	public static void sendEvent(string eventName, string action, string label, int value) { record("event " + eventName); }
	public static void sendEventPurchase(string eventName, string action, string label, string orderId, string sku, string itemName, double price, int quantity, string currency)
	{
		record("purchase " + itemName + " " + price + " " + currency);
	}

	static void record(string what)
	{
		if (s_params.Count > 0) what += " " + string.Join(" ", s_params);
		sent.Add(what);
		s_params.Clear();
	}
}
