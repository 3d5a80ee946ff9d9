using UnityEngine;
using Dordevel.Purchasing;

/// <summary>
/// The shop's cells in one list. Money tab: five money packs, no-ads and the money video (6);
/// Premium tab: five premium packs; Fuel tab: five fuel packs and the fuel video. Store cells map
/// to Purchases.list in the same order.
/// </summary>
public static class MoneyList
{
	const int NO_ADS = 5;
	public const int MONEY_VIDEO = 6;
	const int FUEL_VIDEO = 17;

	/// <summary>
	/// What each cell grants.
	/// </summary>
	static readonly long[] adds = { 5000000, 1000000, 500000, 250000, 50000, 0, 2000, 10000, 4000, 1500, 750, 250, 500, 150, 50, 20, 10, Constants.fuelToStart };

	/// <summary>
	/// First cell of each tab, by ShopStages, and the end of the list.
	/// </summary>
	static readonly int[] tabStarts = { 0, 7, 12, 18 };

	public static void SetStage(Constants.ShopStages stage)
	{
		Constants.shopStage = stage;
	}

	public static int GetCountStart()
	{
		return tabStarts[(int)Constants.shopStage];
	}

	public static int GetCountEnd()
	{
		return tabStarts[(int)Constants.shopStage + 1];
	}

	/// <summary>
	/// The cell's Purchases.list index; -1 for a video cell.
	/// </summary>
	public static int GetPurchase(int cell)
	{
		return isVideoShow(cell) ? -1 : cell < MONEY_VIDEO ? cell : cell - 1;
	}

	public static Sprite GetSprite(int cell)
	{
		string kind = cell == NO_ADS ? "noads" : Tab(cell).ToString().ToLower();
		return Resources.Load<Sprite>("UI/shop_" + kind);
	}

	/// <summary>
	/// The amount, thousands as K: 5000000 gives "5000K".
	/// </summary>
	public static string GetCountText(int cell)
	{
		if (cell == NO_ADS)
			return "shop_noads".s();
		long add = adds[cell];
		return add >= 1000 && add % 1000 == 0 ? add / 1000 + "K" : add.ToString();
	}

	public static string GetCellText(int cell)
	{
		if (isVideoShow(cell))
			return "shop_free".s();
		return cell == NO_ADS ? "shop_noads_text".s() : ("shop_" + Tab(cell).ToString().ToLower()).s();
	}

	/// <summary>
	/// The store's price; empty while the store has not given one.
	/// </summary>
	public static string GetPriceText(int cell)
	{
		return isVideoShow(cell) ? string.Empty : Purchases.list[GetPurchase(cell)].priceStr;
	}

	public static string GetPriceTextBuy(int cell)
	{
		return isVideoShow(cell) ? "shop_watch".s() : "buy".s();
	}

	public static bool isVideoShow(int cell)
	{
		return cell == MONEY_VIDEO || cell == FUEL_VIDEO;
	}

	public static long GetAdd(int cell)
	{
		return adds[cell];
	}

	static Constants.ShopStages Tab(int cell)
	{
		int tab = 0;
		while (cell >= tabStarts[tab + 1])
			tab++;
		return (Constants.ShopStages)tab;
	}
}
