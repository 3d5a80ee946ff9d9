using UnityEngine;

/// <summary>
/// Game-wide enums and settings.
/// </summary>
public static class Constants
{
	public enum Window { Start, Main, Game }
	public enum Stage { Hangar, Weapon, Mission }
	public enum Mission { WipeOut }
	/// <summary>
	/// None is 0: the HUD indexes its ammo arrays by these values.
	/// </summary>
	public enum Weapons { None, LavaBall, MagnesiumFlame, SpittingAcid, SmartAttack, FireBombs, Scream, Appeal }
	public enum ShopStages { Money, Premium, Fuel }

	/// <summary>
	/// The window the menu opens on; a fight sets Main to come back to the stages.
	/// </summary>
	public static Window defaultWindow = Window.Start;
	public static ShopStages shopStage = ShopStages.Money;

	/// <summary>
	/// Fuel one fight costs.
	/// </summary>
	public const int fuelToStart = 5;

	public static readonly string[] missionScenes = { "Tutorial01", "Tutorial02", "Tutorial03", "Tutorial04", "Tutorial05", "Tutorial06", "Mission07" };

	/// <summary>
	/// Index into missionScenes of the mission the next fight loads; kept in PlayerPrefs.
	/// </summary>
	public static int currentScene
	{
		get { return PlayerPrefs.GetInt("current_scene", 0); }
		set { PlayerPrefs.SetInt("current_scene", value); }
	}

	public static readonly Color DISABLED_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);
	public static readonly Color PRICE_WINGS_COLOR = new Color(0.3f, 0.8f, 1f, 1f);

	/// <summary>
	/// A new player's amounts and the plane's tank size.
	/// </summary>
	public const int START_MONEY = 1000;
	public const int START_PREMIUM = 20;
	public const int START_FUEL = 20;
	public const int TANK_SIZE = 20;
}
