using UnityEngine;
using Dordevel;

/// <summary>
/// The main window around the stages, with the top panel and the fuel warning.
/// </summary>
public class WindowMainController : IWindow
{
	public static WindowMainController instance;

	/// <summary>
	/// Shown while there is too little fuel to start a fight.
	/// </summary>
	public GameObject fuelWarning;

	public override void Init()
	{
		instance = this;
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		TopPanel.Show();
		RefreshMissionWarnings();
	}

	public override void Hide()
	{
		gameObject.SetActive(false);
		TopPanel.Hide();
	}

	public override void OnClose()
	{
	}

	public void RefreshMissionWarnings()
	{
		fuelWarning.SetActive(PlayerInfo.Get(PlayerInfo.Param.CurrentFuel) < Constants.fuelToStart);
	}
}
