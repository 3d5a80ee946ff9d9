using UnityEngine;

/// <summary>
/// The drone's weapons: the machine gun fires pooled bullets while held; each special weapon
/// fires on its button and spends a round through the HUD.
/// </summary>
public class WeaponController : MonoBehaviour
{
	public Transform FireStartPoint;
	public RocketManager rocketManager;
	public FireWeapon flame;
	public BombController bomb;
	public EMController emp;
	public AirStrikeController airStrike;
	public MarkerController marker;

	/// <summary>Seconds between bullets while fire is held.</summary>
	public float fireRate = 0.1f;
	public float bulletDamage = 1;
	public float acidDamage = 3;
	public float rocketDamage = 5;
	public float smartDamage = 10;
	/// <summary>How far ahead, on the ground, the air strike is called.</summary>
	public float markerDistance = 100;

	IFightUI ui;
	GOStack bullets;
	bool gun, acid;
	float nextShot;

	void Start()
	{
		// Bullets share the rockets' pool object, away from the drone's Rigidbody.
		bullets = new GOStack(Resources.Load("Weapons/Bullet") as GameObject, 50, rocketManager.gameObject);
	}

	public void SetUI(IFightUI ui)
	{
		this.ui = ui;
	}

	void Update()
	{
		if ((gun || acid) && Time.timeScale > 0 && Time.time >= nextShot)
		{
			nextShot = Time.time + fireRate;
			GameObject b = bullets.Get();
			if (b != null)
				b.GetComponent<BulletController>().Launch(FireStartPoint.position, Aim(), acid ? acidDamage : bulletDamage, acid);
		}
	}

	Vector3 Aim()
	{
		return GetComponent<IDrone>().GetForward();
	}

	public void OnFireDown()
	{
		gun = true;
	}

	public void OnFireUp()
	{
		gun = false;
	}

	/// <summary>
	/// Fires weapon (SmartAttack homes on target when given) and spends one round of it.
	/// </summary>
	public void OnFireDownSpec(Constants.Weapons weapon, Transform target = null)
	{
		switch (weapon)
		{
			case Constants.Weapons.LavaBall:
				rocketManager.Shot(FireStartPoint.position, Aim(), rocketDamage, 9);
				break;
			case Constants.Weapons.SmartAttack:
				rocketManager.Shot(FireStartPoint.position, target, Aim(), smartDamage, 9);
				break;
			case Constants.Weapons.MagnesiumFlame:
				flame.startFire = true;
				break;
			case Constants.Weapons.SpittingAcid:
				acid = true;
				break;
			case Constants.Weapons.FireBombs:
				bomb.Launch(FireStartPoint.position);
				break;
			case Constants.Weapons.Scream:
				emp.Launch(transform.position);
				break;
			case Constants.Weapons.Appeal:
				Vector3 ahead = Aim();
				ahead.y = 0;
				Vector3 point = transform.position + ahead.normalized * markerDistance;
				point.y = FindObjectOfType<LandCollider>().GetComponent<Collider>().bounds.max.y;
				marker.transform.position = point;
				marker.gameObject.SetActive(true);
				airStrike.Launch(point, marker.gameObject);
				break;
			default:
				return;
		}
		ui.SpendAmmo(weapon);
	}

	/// <summary>Stops the weapons fired while held (flame, acid).</summary>
	public void OnFireUpSpec(Constants.Weapons weapon)
	{
		flame.startFire = false;
		acid = false;
	}
}
