// Stands in for the PartyTrack SDK (global class Partytrack), an analytics service. A plain
// stand-in: every call is accepted and does nothing.
public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
	}

	public static void sendPayment(string itemName, int itemNum, string currency, double price)
	{
	}

	public static void sendEvent(int eventId)
	{
	}
}
