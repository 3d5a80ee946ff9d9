/*
 * Walks the main menu through Host clicks: the stages from the start window to the mission, back
 * navigation, the fuel gate and the top panel readouts. Each test resets with Host.Setup and then
 * checks which stage objects exist, along with PlayerInfo amounts and the engine log. The tests
 * share the engine xUnit collection, so they run one at a time.
 */
using UnityEngine;
using Dordevel;
using Xunit;

[Collection("engine")]
public class MenuTests
{
	static bool Shown(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// PlayerInfo is changed only by adding, so the fuel is set by adding the difference: with 30
	/// fuel and a target of 9, it adds -21.
	/// </summary>
	static void SetFuel(long fuel) => PlayerInfo.Add(PlayerInfo.Param.CurrentFuel, fuel - PlayerInfo.Get(PlayerInfo.Param.CurrentFuel));

	[Fact]
	public void StartThroughTheStagesToTheFight()
	{
		Host.Setup();
		Constants.currentScene = 2;
		Assert.Contains("button_start_text: START", Host.Run("screen"));
		long fuel = PlayerInfo.Get(PlayerInfo.Param.CurrentFuel);
		foreach (string button in new[] { "button_start", "hangar_next", "weapon_next", "mission_next" })
			Host.Run("click " + button);
		// Fuel is charged once, by fuelToStart, when mission_next starts the mission, and the
		// scene load shows in the log after the next step.
		Assert.Equal(fuel - Constants.fuelToStart, PlayerInfo.Get(PlayerInfo.Param.CurrentFuel));
		Host.Run("wait 0.1");
		Assert.Contains("Loading " + Constants.missionScenes[Constants.currentScene], Engine.Log);
		Assert.False(Shown("MainWindow"));
	}

	[Fact]
	public void MoreGamesOpensThePromotedApp()
	{
		Host.Setup();
		Host.Run("click button_more");
		Assert.Contains("open URL " + ((DordevelPlugin)DordevelLocator.getPlugin()).promotedApp.url, Engine.Log);
	}

	[Fact]
	public void BackStepsBackAndLeavesHangarForTheStartWindow()
	{
		Host.Setup();
		Host.Run("click button_start");
		Host.Run("click hangar_next");
		Assert.True(Shown("Weapon") && !Shown("Hangar"));
		Host.Run("click weapon_back");
		Assert.True(Shown("Hangar") && !Shown("Weapon"));
		Host.Run("click hangar_back");
		// Back from the hangar leaves only the start window, with no main window or top panel, and
		// start then opens the hangar again.
		Assert.True(Shown("StartWindow") && !Shown("MainWindow") && !Shown("top_panel"));
		Host.Run("click button_start");
		Assert.True(Shown("Hangar"));
	}

	[Fact]
	public void TooLittleFuelShowsTheFuelEndPopupAndKeepsTheStage()
	{
		Host.Setup();
		// With fuel one short of the start cost, mission_next shows the fuel-end popup and logs
		// the fuel_end event with the mission states. It leaves both the fuel and the Mission
		// stage as they were.
		SetFuel(Constants.fuelToStart - 1);
		foreach (string button in new[] { "button_start", "hangar_next", "weapon_next", "mission_next" })
			Host.Run("click " + button);
		Assert.True(Popup.IsVisible());
		Assert.Contains(Engine.Log, l => l.StartsWith("event: fuel_end {Tutorial01=Open, Tutorial02=Locked"));
		Assert.Equal(Constants.fuelToStart - 1, PlayerInfo.Get(PlayerInfo.Param.CurrentFuel));
		Assert.True(Shown("Mission") && Shown("fuel_warning"));
		Host.Run("click popup_button_first");
		Assert.True(Shown("ShopWindow") && Constants.shopStage == Constants.ShopStages.Fuel);
	}

	[Fact]
	public void TopPanelShowsAmountsAndCountsToNewOnes()
	{
		Host.Setup();
		PlayerInfo.Add(PlayerInfo.Param.Money, 1299 - PlayerInfo.Get(PlayerInfo.Param.Money));
		Host.Run("click button_start");
		string screen = Host.Run("screen");
		// 1299 shows as 1.2K, so the panel cuts to one decimal instead of rounding.
		Assert.Contains("top_money: 1.2K", screen);
		Assert.Contains("top_wings: " + Constants.START_PREMIUM, screen);
		Assert.Contains("top_fuel: " + Constants.START_FUEL + "/" + Constants.TANK_SIZE, screen);
		// The counters animate: right after these calls the panel still shows 1.2K, and after 2 s
		// it reaches 2.2K for 2299.
		TopPanel.CountMoney(1000);
		TopPanel.CountPremium(80);
		Assert.Contains("top_money: 1.2K", Host.Run("screen"));
		Host.Run("wait 2");
		screen = Host.Run("screen");
		Assert.Contains("top_money: 2.2K", screen);
		Assert.Contains("top_wings: " + (Constants.START_PREMIUM + 80), screen);
	}
}
