using UnityEngine;
using Dordevel;
using Dordevel.Purchasing;

/// <summary>
/// Buys the shop's store cells through the store and refreshes the top panel.
/// </summary>
public class BuyerManager : MonoBehaviour
{
	/// <summary>
	/// The cell being bought.
	/// </summary>
	public static int buyId;

	/// <summary>
	/// Takes the prices the store knows.
	/// </summary>
	void Awake()
	{
		foreach (Purchases.Purchase p in Purchases.list)
			p.SetPrice(Store.GetPrice(p.title) ?? string.Empty);
	}

	/// <summary>
	/// Asks the store for the cell's product; its answer runs the product's Success or Fail.
	/// </summary>
	public void BuyMoney(int cell)
	{
		Purchases.Purchase purchase = Purchases.list[MoneyList.GetPurchase(cell)];
		Store.Buy(purchase.title, delegate (bool paid)
		{
			if (paid)
				purchase.Success();
			else
				purchase.Fail();
		});
	}

	/// <summary>
	/// With count, money and premium count up to the new amounts; else the whole panel is set at
	/// once.
	/// </summary>
	public void SetValues(bool count)
	{
		if (!count)
		{
			TopPanel.Show();
			return;
		}
		TopPanel.CountMoney((int)PlayerInfo.Get(PlayerInfo.Param.Money, false), false);
		TopPanel.CountPremium((int)PlayerInfo.Get(PlayerInfo.Param.PremiumMoney, false), false);
	}
}
