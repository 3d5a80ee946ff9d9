using UnityEngine;

/// <summary>
/// A target the weapons can damage and destroy: a building or a vehicle.
/// </summary>
public interface IDestroyableEnemy
{
	/// <summary>What destroying it earns.</summary>
	long GetPrice();
	bool IsEnemy();
	/// <summary>Health left, 0..1 of the starting health.</summary>
	float GetHealthProc();
	GameObject GetGameObject();
	/// <summary>Takes damage; isBigBullet and expl pick the explosion shown.</summary>
	void Hit(float damage, bool isBigBullet = true, bool expl = true);
}
