using UnityEngine;

/// <summary>
/// One refill of a special weapon bought in flight: its premium price, its rounds, the currency icon.
/// </summary>
public static class WeaponList
{
	// By Constants.Weapons: None, LavaBall, MagnesiumFlame, SpittingAcid, SmartAttack, FireBombs, Scream, Appeal.
	static readonly int[] prices = { 0, 5, 5, 5, 10, 5, 10, 15 };
	static readonly int[] counts = { 0, 10, 50, 50, 5, 10, 3, 3 };

	public static int GetFlightPrice(Constants.Weapons w)
	{
		return prices[(int)w];
	}

	public static int GetFlightCount(Constants.Weapons w)
	{
		return counts[(int)w];
	}

	public static Sprite GetMoneySpriteFlight(Constants.Weapons w)
	{
		return Resources.Load<Sprite>("UI/shop_premium");
	}
}
