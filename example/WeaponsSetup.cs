using System.Reflection;
using UnityEngine;

/// <summary>
/// The weapons as a scene file and its prefabs would hold them: the projectile prefabs, and on the
/// drone the fire point, the flame, with the pools, bomb, EMP sphere, plane and marker beside it.
/// </summary>
public static class WeaponsSetup
{
	public static void RegisterPrefabs()
	{
		Engine.RegisterPrefab("Weapons/Rocket", delegate { return Projectile<RocketController>("rocket", new Vector3(1, 1, 3)); });
		Engine.RegisterPrefab("Weapons/Bullet", delegate { return Projectile<BulletController>("bullet", new Vector3(0.5f, 0.5f, 6)); });
		Engine.RegisterPrefab("Weapons/Fire", delegate
		{
			GameObject go = new GameObject("fire");
			ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
			main.duration = 2;
			return go;
		});
	}

	/// <summary>A trigger box on layer 9 with a kinematic body, so that it meets what it hits.</summary>
	static GameObject Projectile<T>(string name, Vector3 size) where T : Component
	{
		GameObject go = new GameObject(name);
		go.layer = 9;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
		go.AddComponent<T>();
		return go;
	}

	/// <summary>Sets a private serialized field, as the scene file does.</summary>
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	public static WeaponController Attach(GameObject drone)
	{
		WeaponController w = drone.AddComponent<WeaponController>();
		w.FireStartPoint = FightScene.Node("fire_point", drone.transform, new Vector3(0, 0, 3)).transform;
		w.rocketManager = FightScene.Node("weapon_pool", null, Vector3.zero).AddComponent<RocketManager>();

		// The flame: its own kinematic body on the drone, a trigger box ahead that finds targets.
		GameObject flame = FightScene.Node("flame", drone.transform, Vector3.zero);
		flame.AddComponent<Rigidbody>().isKinematic = true;
		w.flame = flame.AddComponent<FireWeapon>();
		flame.GetComponent<Collider>().isTrigger = true;
		BoxCollider zone = FightScene.Node("flame_zone", flame.transform, new Vector3(0, 0, 45)).AddComponent<BoxCollider>();
		zone.size = new Vector3(20, 20, 80);
		zone.isTrigger = true;
		Set(w.flame, "FireTrigger", zone.gameObject.AddComponent<CollisionReceiver>());
		Set(w.flame, "FireParticles", flame.AddComponent<ParticleSystem>());

		GameObject bomb = FightScene.Node("bomb", null, Vector3.zero);
		bomb.AddComponent<BoxCollider>();
		bomb.AddComponent<Rigidbody>();
		w.bomb = bomb.AddComponent<BombController>();
		bomb.SetActive(false);

		GameObject emp = FightScene.Node("emp_sphere", null, Vector3.zero);
		emp.AddComponent<MeshRenderer>();
		w.emp = emp.AddComponent<EMController>();
		emp.SetActive(false);

		w.airStrike = FightScene.Node("air_strike_plane", null, Vector3.zero).AddComponent<AirStrikeController>();
		w.airStrike.gameObject.SetActive(false);
		w.marker = FightScene.Node("air_strike_marker", null, Vector3.zero).AddComponent<MarkerController>();
		w.marker.gameObject.SetActive(false);
		return w;
	}

	/// <summary>
	/// Lets the flame set target on fire: Fireable with the fire prefab and one fire point on top.
	/// </summary>
	public static void MakeFireable(GameObject target)
	{
		Fireable f = target.AddComponent<Fireable>();
		Set(f, "FirePrefab", Resources.Load<GameObject>("Weapons/Fire").GetComponent<ParticleSystem>());
		Transform points = FightScene.Node("fire_points", target.transform, Vector3.zero).transform;
		FightScene.Node("fire_point", points, Vector3.up * 5);
		Set(f, "FirePoints", points);
	}
}
