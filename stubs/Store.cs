// A stand-in for the app store's billing, not the real one: a purchase always answers unpaid, and
// no price is known, unless a test says otherwise.
using System.Collections.Generic;

/// <summary>
/// The store as the shop sees it.
/// </summary>
public static class Store
{
	/// <summary>
	/// Test hook: while true, purchases answer paid.
	/// </summary>
	public static bool answerPaid;

	/// <summary>
	/// Prices by product id, as a test gives them.
	/// </summary>
	public static readonly Dictionary<string, string> prices = new Dictionary<string, string>();

	public static string GetPrice(string productId)
	{
		string price;
		return prices.TryGetValue(productId, out price) ? price : null;
	}

	/// <summary>
	/// Asks to buy productId; onAnswer gets true when it is paid.
	/// </summary>
	public static void Buy(string productId, System.Action<bool> onAnswer)
	{
		UnityEngine.Debug.Log(answerPaid ? "store: paid" : "store: not paid");
		onAnswer(answerPaid);
	}
}
