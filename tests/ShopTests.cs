/*
 * Runs the shop window through Host clicks on its tabs and cells. The Store stub's paid flag and
 * the ad-load fail flag decide how purchases and videos answer. Cells are numbered across tabs: 0
 * to 6 on money, 7 to 11 on premium and 12 to 17 on fuel, and Buy clicks a cell's buy button by
 * that number. OpenShop waits a step, then opens the shop from the start window. The tests share
 * the engine xUnit collection, so they run one at a time over the same static state.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.Purchasing;
using Xunit;

[Collection("engine")]
public class ShopTests
{
	static bool Shown(string name) => GameObject.Find(name) != null;

	static void Buy(int cell) => Host.Run("click shop_cell" + cell + "/shop_popup_money_cell_buy");

	static long Get(PlayerInfo.Param p) => PlayerInfo.Get(p);

	static void OpenShop()
	{
		Host.Run("wait 0.1");
		Host.Run("click button_start");
		Host.Run("click button_shop");
	}

	[Fact]
	public void TabsRebuildTheirCellsAndClosingRefreshesTheFuelWarning()
	{
		Host.Setup();
		// Emptying the fuel makes the menu show its fuel warning. Adding fuelToStart before
		// closing is what lets the close clear it.
		PlayerInfo.Add(PlayerInfo.Param.CurrentFuel, -Get(PlayerInfo.Param.CurrentFuel));
		OpenShop();
		Assert.True(Shown("fuel_warning"));
		Assert.Contains("shop_popup_money_cell_text: 5000K", Host.Run("screen"));
		for (int i = 0; i < 7; i++)
			Assert.True(Shown("shop_cell" + i));
		Host.Run("click shop_popup_button_premium");
		Assert.False(Shown("shop_cell0"));
		for (int i = 7; i < 12; i++)
			Assert.True(Shown("shop_cell" + i));
		Host.Run("click shop_popup_button_fuel");
		Assert.True(Shown("shop_cell12") && Shown("shop_cell17") && !Shown("shop_cell11"));
		PlayerInfo.Add(PlayerInfo.Param.CurrentFuel, Constants.fuelToStart);
		Host.Run("click popup_close");
		Assert.False(Shown("ShopWindow") || Shown("fuel_warning"));
	}

	[Fact]
	public void UnpaidPurchaseShowsTheFailurePopupAndGrantsNothing()
	{
		Host.Setup();
		OpenShop();
		long money = Get(PlayerInfo.Param.Money);
		// The Store stub answers unpaid unless answerPaid is set, so cell 0 ends with the
		// purchase_failed text and no money.
		Buy(0);
		Assert.Contains("popup_text: " + "purchase_failed".s(), Host.Run("screen"));
		Assert.Equal(money, Get(PlayerInfo.Param.Money));
		Host.Run("click popup_button_first");
		Assert.False(Popup.IsVisible());
	}

	[Fact]
	public void PaidPurchaseGrantsThePackAndNoAdsTurnsAdsOff()
	{
		Host.Setup();
		OpenShop();
		Store.answerPaid = true;
		long premium = Get(PlayerInfo.Param.PremiumMoney);
		Host.Run("click shop_popup_button_premium");
		// Premium cell 8 matches Purchases.list[7] and adds 4000 premium, which the top panel
		// shows as 4.0K once its count finishes.
		Buy(8);
		Assert.Equal(premium + 4000, Get(PlayerInfo.Param.PremiumMoney));
		Assert.Equal(Purchases.list[7].title, ShopWindow.lastBuyedItem);
		Host.Run("wait 2");
		Assert.Contains("top_wings: 4.0K", Host.Run("screen"));
		long fuel = Get(PlayerInfo.Param.CurrentFuel);
		Host.Run("click shop_popup_button_fuel");
		// Fuel cell 14 adds 50 fuel. Money cell 5 is the no-ads product, stored as the
		// dordevel_no_ads pref, with no popup after it.
		Buy(14);
		Assert.Equal(fuel + 50, Get(PlayerInfo.Param.CurrentFuel));
		Host.Run("click shop_popup_button_money");
		Buy(5);
		Assert.Equal(1, PlayerPrefs.GetInt("dordevel_no_ads"));
		Assert.False(Popup.IsVisible());
	}

	[Fact]
	public void VideoCellsAddTheirReward()
	{
		Host.Setup();
		OpenShop();
		long money = Get(PlayerInfo.Param.Money);
		// Cell 6 plays a rewarded video whose reward, MoneyList.GetAdd(6), arrives a step later
		// together with the shop_video_money event; cell 17 does the same for fuel.
		Buy(6);
		Host.Run("wait 0.1");
		Assert.Equal(money + MoneyList.GetAdd(6), Get(PlayerInfo.Param.Money));
		Assert.Contains(Engine.Log, l => l.StartsWith("event: shop_video_money"));
		long fuel = Get(PlayerInfo.Param.CurrentFuel);
		Host.Run("click shop_popup_button_fuel");
		Buy(17);
		Host.Run("wait 0.1");
		Assert.Equal(fuel + MoneyList.GetAdd(17), Get(PlayerInfo.Param.CurrentFuel));
		Assert.Contains("top_fuel: " + (fuel + MoneyList.GetAdd(17)) + "/", Host.Run("screen"));
	}

	[Fact]
	public void WithNoVideoTheMoneyVideoCellIsHiddenAndTheFuelOneSaysNotReady()
	{
		Host.Setup();
		// With every ad load failing, no rewarded video is ready, so the money video cell is left
		// out and the fuel one answers video_not_ready. The flag is static, so finally clears it
		// for later tests.
		GoogleMobileAds.Api.MobileAds.failLoads = true;
		try
		{
			OpenShop();
			Assert.True(Shown("shop_cell5") && !Shown("shop_cell6"));
			long fuel = Get(PlayerInfo.Param.CurrentFuel);
			Host.Run("click shop_popup_button_fuel");
			Buy(17);
			Assert.Contains("popup_text: " + "video_not_ready".s(), Host.Run("screen"));
			Assert.Equal(fuel, Get(PlayerInfo.Param.CurrentFuel));
		}
		finally
		{
			GoogleMobileAds.Api.MobileAds.failLoads = false;
		}
	}
}
