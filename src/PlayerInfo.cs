using UnityEngine;

/// <summary>
/// The player's amounts and weapon ammo, kept in PlayerPrefs.
/// </summary>
public static class PlayerInfo
{
	public enum Param { Money, PremiumMoney, CurrentFuel, Fuel }

	/// <summary>
	/// With withBonus, Money also counts what the running fight earned and has not credited yet.
	/// </summary>
	public static long Get(Param param, bool withBonus = true)
	{
		long value = PlayerPrefs.GetInt("player_" + param, StartValue(param));
		if (withBonus && param == Param.Money && WorldManager.instance != null)
			value += WorldManager.instance.bonuses.GetMoney();
		return value;
	}

	public static void Add(Param param, long value)
	{
		PlayerPrefs.SetInt("player_" + param, (int)(Get(param, false) + value));
	}

	public static int GetWeaponAmmo(Constants.Weapons weapon)
	{
		return PlayerPrefs.GetInt("ammo_" + weapon, 0);
	}

	public static void SetWeaponAmmo(Constants.Weapons weapon, int count)
	{
		PlayerPrefs.SetInt("ammo_" + weapon, count);
	}

	public static void ResetAmmo()
	{
		foreach (Constants.Weapons w in System.Enum.GetValues(typeof(Constants.Weapons)))
			SetWeaponAmmo(w, 0);
	}

	static int StartValue(Param param)
	{
		switch (param)
		{
			case Param.Money: return Constants.START_MONEY;
			case Param.PremiumMoney: return Constants.START_PREMIUM;
			case Param.CurrentFuel: return Constants.START_FUEL;
			default: return (int)HangarPrefs.GetValue(param);
		}
	}
}

/// <summary>
/// The plane's values; Fuel is the tank's size.
/// </summary>
public static class HangarPrefs
{
	public static long GetValue(PlayerInfo.Param param)
	{
		return param == PlayerInfo.Param.Fuel ? Constants.TANK_SIZE : 0;
	}
}
