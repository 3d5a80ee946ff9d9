using Dordevel;

/// <summary>
/// The popup saying the fuel ran out, with a way to the shop's Fuel tab.
/// </summary>
public static class EndFuelWindow
{
	public static void Show()
	{
		Popup.Show(PopupBuilder.Create().SetTitle("fuel_end_title".s()).SetText("fuel_end_text".s())
			.SetFirstButton("fuel_end_buy".s(), delegate
			{
				ShopWindow.Show(Constants.ShopStages.Fuel, null, null);
			}).SetCloseButton(true, null).SetCanBackgroundClose(true));
	}
}
