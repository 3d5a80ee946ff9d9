/*
 * Tests weapons, enemies and vehicles in Mission07. Fight calls Host.Setup and writes the given
 * ammo before the scene loads, so the mission starts with those rounds. It then returns the
 * drone's WeaponController. Hover places and aims the drone. Run feeds commands to Host. The
 * assertions read scene objects, player ammo, money, health and Engine.Log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Dordevel;
using Xunit;
using W = Constants.Weapons;

[Collection("engine")]
public class WeaponsTests
{
	/// <summary>Mission07 with the given (weapon, rounds) pairs.</summary>
	static WeaponController Fight(params int[] ammo)
	{
		Host.Setup();
		// Reads the arguments as (weapon, rounds) pairs: Fight(1, 5, 2, 5) gives weapons 1 and 2
		// five rounds each. A lone final value is ignored, and no arguments set no ammo.
		for (int i = 0; i + 1 < ammo.Length; i += 2)
			PlayerInfo.SetWeaponAmmo((W)ammo[i], ammo[i + 1]);
		// Set to the zero-based index of Mission07 before the load, as Load does in the tutorial
		// tests.
		Constants.currentScene = 6;
		SceneManager.LoadScene("Mission07");
		// A short step so the scene is running before the drone is looked up.
		Host.Run("wait 0.1");
		return WorldManager.instance.drone.GetMachineGun();
	}

	/// <summary>Stops the drone at from, nose on at.</summary>
	static void Hover(Vector3 from, Vector3 at)
	{
		GameObject d = WorldManager.instance.droneObject;
		// Movement is turned off first so the placed position and facing hold for the steps after
		// it.
		d.GetComponent<DronePhysics>().SetMoving(false);
		d.transform.position = from;
		// Points the drone's forward axis from 'from' toward 'at'.
		d.transform.rotation = Quaternion.LookRotation(at - from);
	}

	static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	static void Run(params string[] commands)
	{
		foreach (string c in commands)
			Host.Run(c);
	}

	[Fact]
	public void HeldMachineGunDestroysTheTurret()
	{
		Fight();
		// The player's dive at the turret, as typed in the example.
		Run("wait 6.25", "stick 0 -1", "wait 0.32", "stick 0 0", "down button_fire", "wait 1.5", "up button_fire");
		Assert.Null(GameObject.Find("turret"));
		Assert.Equal(250 + 1000, WorldManager.instance.bonuses.GetMoney());
		Assert.Contains("explosion Big", Engine.Log);
	}

	[Fact]
	public void BulletKindsPickTheExplosionAndPlainBuildingsStand()
	{
		Fight((int)W.SpittingAcid, 5);
		BuildingController house = Get<BuildingController>("house_1");
		// Low health and a non-explosive building mean a few shots drop health below zero while
		// the object still exists.
		house.health = 2;
		house.isExplosive = false;
		Hover(new Vector3(-40, 10, 250), house.transform.position);
		Engine.Log.Clear();
		Run("down button_fire", "wait 0.35", "up button_fire", "wait 0.3");
		Assert.True(house.health < 0 && house != null);
		// Ordinary SpittingAcid bullets should produce only "Shot" explosions.
		Assert.All(Engine.Log.Where(l => l.StartsWith("explosion")), l => Assert.Equal("explosion Shot", l));
		Engine.Log.Clear();
		// The special shot is the explosive kind: one "Small" explosion and one round spent, from
		// 5 to 4.
		Run("down button_special", "wait 0.2", "up button_special", "wait 0.3");
		Assert.Contains("explosion Small", Engine.Log);
		Assert.DoesNotContain("explosion Shot", Engine.Log);
		Assert.Equal(4, PlayerInfo.GetWeaponAmmo(W.SpittingAcid));
	}

	[Fact]
	public void EachSpecialWeaponFiresSpendsARoundAndSwitches()
	{
		// Weapons 1 to 7 get five rounds each, so every special can fire once and leave 4.
		WeaponController wc = Fight(1, 5, 2, 5, 3, 5, 4, 5, 5, 5, 6, 5, 7, 5);
		// The HUD starts on the weapon after LavaBall; each switch moves on.
		var fired = new (W, System.Func<bool>)[] {
			(W.MagnesiumFlame, () => wc.flame.startFire),
			(W.SpittingAcid, () => Object.FindObjectsOfType<BulletController>().Any(b => b.isExplosive)),
			// No lock yet: a LavaBall goes, charged to SmartAttack.
			(W.SmartAttack, () => Object.FindObjectsOfType<RocketController>().Length == 1 && PlayerInfo.GetWeaponAmmo(W.LavaBall) == 5),
			(W.FireBombs, () => wc.bomb.gameObject.activeSelf),
			(W.Scream, () => wc.emp.gameObject.activeSelf),
			(W.Appeal, () => wc.marker.gameObject.activeSelf && wc.airStrike.gameObject.activeSelf),
			(W.LavaBall, () => Object.FindObjectsOfType<RocketController>().Length == 2) };
		// The list follows the HUD's switch order. Each pass presses special, checks the weapon's
		// effect while held, releases, switches, and checks that one round was spent.
		foreach (var (weapon, check) in fired)
		{
			Run("down button_special", "wait 0.05");
			Assert.True(check(), weapon.ToString());
			Run("up button_special", "click button_switch");
			Assert.Equal(4, PlayerInfo.GetWeaponAmmo(weapon));
		}
		// After the last release the flame must be off.
		Assert.False(wc.flame.startFire);
	}

	[Fact]
	public void SmartAttackHomesOnTheLockedVehicle()
	{
		Fight((int)W.SmartAttack, 2);
		VechicleController jeep = Get<VechicleController>("jeep"), tank = Get<VechicleController>("tank");
		jeep.speed = tank.speed = 0;
		// The jeep is 12 units right of the tank and the aim point is 8 right, so the jeep is
		// nearer the crosshair.
		jeep.transform.position = tank.transform.position + Vector3.right * 12;
		// Both are in lock range; the jeep, nearer the crosshair, is locked first.
		Hover(tank.transform.position + new Vector3(0, 30, 100), tank.transform.position + Vector3.right * 8);
		// The 2.2-second waits let a lock form before each rocket. Two rockets use both rounds,
		// ending at 0.
		Run("wait 2.2", "down button_special", "up button_special", "wait 3");
		Assert.True(jeep == null && tank != null);
		Run("wait 2.2", "down button_special", "up button_special", "wait 3");
		Assert.Null(GameObject.Find("tank"));
		Assert.Equal(0, PlayerInfo.GetWeaponAmmo(W.SmartAttack));
	}

	[Fact]
	public void BombsOnTheBottomCameraThenARefillForPremium()
	{
		WeaponController wc = Fight((int)W.MagnesiumFlame, 1, (int)W.FireBombs, 1);
		// Two camera clicks reach the bottom view before the bomb drops.
		Run("click button_camera", "click button_camera", "down button_special", "up button_special");
		Assert.True(wc.bomb.gameObject.activeSelf);
		Assert.Equal(0, PlayerInfo.GetWeaponAmmo(W.FireBombs));
		// With FireBombs at 0, pressing again opens the refill popup and pauses time.
		Run("down button_special");
		Assert.True(Popup.IsVisible() && Time.timeScale == 0);
		Run("click popup_button_first");
		// Buying the refill should cut the premium balance from 20 by the flight price and show
		// the flight count as ammo.
		Assert.Equal(20 - WeaponList.GetFlightPrice(W.FireBombs), PlayerInfo.Get(PlayerInfo.Param.PremiumMoney));
		Assert.Contains("ammo_count: " + WeaponList.GetFlightCount(W.FireBombs), Host.Run("screen"));
	}

	[Fact]
	public void BombAndAirStrikeDamageFallsOffWithDistance()
	{
		WeaponController wc = Fight((int)W.MagnesiumFlame, 1);
		Hover(new Vector3(0, 50, -300), Vector3.zero);
		BuildingController near = Get<BuildingController>("house_1"), far = Get<BuildingController>("house_2");
		near.health = far.health = 1000;
		wc.bomb.Launch(near.transform.position + new Vector3(15, 20, 0));
		Run("wait 3");
		float d = (near.transform.position - wc.bomb.transform.position).magnitude;
		// Bomb damage falls off linearly: 100 at the blast point and zero at 40 units. At d = 20
		// the loss is 50, leaving 950. The far house is outside that radius.
		Assert.Equal(1000 - 100 * (40 - d) / 40, near.health, 2);
		Assert.Equal(1000, far.health);
		Vector3 point = far.transform.position + new Vector3(30, -10, 0);
		wc.airStrike.Launch(point, wc.marker.gameObject);
		Run("wait 6");
		d = (far.transform.position - point).magnitude;
		// The air strike does 600 over 100 units. The offset (30, -10, 0) gives d ≈ 31.62, a loss
		// of about 410.3 and health of about 589.7.
		Assert.Equal(1000 - 600 * (100 - d) / 100, far.health, 2);
		Assert.False(wc.marker.gameObject.activeSelf);
		// The flame burns what is in its zone, and no more once that has left it.
		float health = near.health;
		// Hovering 40 units off keeps the house in the flame zone. Moving to 300 units takes it
		// out, so health must hold.
		Hover(near.transform.position + new Vector3(0, 0, -40), near.transform.position);
		Run("down button_special", "wait 1.5");
		Assert.True(near.health < health);
		health = near.health;
		Hover(near.transform.position + new Vector3(0, 0, -300), near.transform.position);
		Run("wait 3", "up button_special");
		Assert.Equal(health, near.health);
	}

	[Fact]
	public void VehiclesLoopTheirWaypointsAndStopNearTheDrone()
	{
		Fight();
		Hover(new Vector3(0, 50, -300), Vector3.zero);
		Transform jeep = GameObject.Find("jeep").transform;
		// After 30 seconds the jeep is on a later leg of its route. After 40 more it has wrapped
		// back to its first leg.
		Run("wait 30");
		Assert.True(jeep.position.x > 50 && jeep.position.z < 380);
		Run("wait 40");
		// Past the last waypoint it drives the first leg again.
		Assert.True(jeep.position.z > 370 && jeep.position.x > -50 && jeep.position.x < 0);
		Hover(jeep.position + Vector3.up * 20, jeep.position);
		// With the drone 20 units above it, the jeep should move less than 4 units over the next 2
		// seconds.
		Run("wait 1");
		Vector3 stopped = jeep.position;
		Run("wait 2");
		Assert.True((jeep.position - stopped).magnitude < 4);
	}

	[Fact]
	public void EmpDisablesVehiclesAndGreysTheirLabels()
	{
		Fight((int)W.Scream, 1);
		VechicleController jeep = Get<VechicleController>("jeep");
		EnemyLabel label = Object.FindObjectsOfType<EnemyLabel>().First(l => l.target == jeep.transform);
		Hover(jeep.transform.position + new Vector3(0, 60, -100), jeep.transform.position);
		// One hit before the EMP leaves the label's bar at two thirds, so the bar can be checked
		// while the jeep is disabled.
		jeep.Hit(1);
		Run("down button_special", "up button_special", "wait 0.5");
		Assert.True(jeep.isDisabled);
		Assert.Equal(Constants.DISABLED_COLOR, label.pointer.color);
		Assert.Equal(2f / 3, label.health.fillAmount, 3);
		// The EMP wears off within 15 seconds and the pointer returns to white.
		Run("wait 15");
		Assert.False(jeep.isDisabled);
		Assert.Equal(Color.white, label.pointer.color);
	}

	[Fact]
	public void ShootersPreferTheirTargetsAndHitByChance()
	{
		Fight();
		WorldManager w = WorldManager.instance;
		ShootingEnemyController turret = Get<ShootingEnemyController>("turret");
		Hover(new Vector3(0, 50, 350), new Vector3(0, 50, 400));
		// At attackSucces 0 the turret still fires, as the logged shots show, but every shot
		// misses. At 1 its shots hit.
		turret.attackSucces = 0;
		Run("wait 5");
		Assert.Equal(100, w.drone.GetParam(DroneParam.Health));
		Assert.Contains("explosion Shot", Engine.Log);
		turret.attackSucces = 1;
		Run("wait 3");
		Assert.True(w.drone.GetParam(DroneParam.Health) < 100);
		// The tank shoots its listed allies, not the nearer drone.
		turret.attackSucces = 0;
		VechicleController ally = Get<VechicleController>("ally_1");
		VechicleController tank = Get<VechicleController>("tank");
		tank.speed = 0;
		tank.transform.position = new Vector3(150, 2, 920);
		float health = w.drone.GetParam(DroneParam.Health);
		// The drone is 10 units from the stopped tank, yet only the ally should lose health.
		Hover(new Vector3(150, 12, 910), Vector3.zero);
		Run("wait 3");
		Assert.True(ally.health < 20);
		Assert.Equal(health, w.drone.GetParam(DroneParam.Health));
	}

	[Fact]
	public void AnEnemyInTheMissionAreaFailsAndRotatorsTurn()
	{
		Fight();
		Transform radar = GameObject.Find("turret_radar").transform;
		float yaw = radar.eulerAngles.y;
		Run("wait 0.5");
		Assert.NotEqual(yaw, radar.eulerAngles.y);
		// Moving the tank into the mission area should at once fail the mission: a popup and a
		// mission_failed event.
		GameObject.Find("tank").transform.position = new Vector3(150, 2, 1000);
		Run("wait 0.1");
		Assert.True(Popup.IsVisible());
		Assert.Contains(Engine.Log, l => l.StartsWith("event: mission_failed"));
	}
}
