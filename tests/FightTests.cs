/*
 * Drives the Mission07 fight through Host commands and direct WorldManager calls. It checks the
 * HUD text, drone health, ammo, money, mission state and the popups that end a fight. Most tests
 * start from Mission07, which resets through Host.Setup, sets currentScene to 6, loads the scene
 * and waits 0.1 s so the scene's objects exist before WorldManager.instance is read. HUD text that
 * a kill or a move changes is read only after a further short wait. The class shares the engine
 * xUnit collection, so its tests run one at a time over the same static state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Dordevel;
using Xunit;

[Collection("engine")]
public class FightTests
{
	static WorldManager Mission07()
	{
		Host.Setup();
		Constants.currentScene = 6;
		SceneManager.LoadScene("Mission07");
		Host.Run("wait 0.1");
		return WorldManager.instance;
	}

	static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	/// <summary>
	/// The tests rely on 1000 damage destroying any target they name, and the hit goes through
	/// IDestroyableEnemy, so houses, vehicles and allies are all killed the same way.
	/// </summary>
	static void Kill(string name) => GameObject.Find(name).GetComponent<IDestroyableEnemy>().Hit(1000);

	[Fact]
	public void FightStartsFromTheMenuWithTheHud()
	{
		Host.Setup();
		Constants.currentScene = 6;
		// Clicks through the start, hangar, weapon and mission stages in that order, and
		// mission_next starts the fight for currentScene 6.
		foreach (string button in new[] { "button_start", "hangar_next", "weapon_next", "mission_next" })
			Host.Run("click " + button);
		Host.Run("wait 1");
		string screen = Host.Run("screen");
		// The HUD starts with both allies alive, no vehicle destroyed yet and the drone at 5.0
		// km/h.
		Assert.Contains("mission_text: WIPE OUT", screen);
		Assert.Contains("Allies left : 2/2", screen);
		Assert.Contains("OBJECTIVE:", screen);
		Assert.Contains("Destroy the vehicles 0/2", screen);
		Assert.Contains("speed_distance: 5.0 km/h", screen);
		Assert.True(WorldManager.instance.GetDrone().GetDistance() > 30 && GameObject.Find("crosshair") != null);
		// The assert expects health as a fraction of 100: 25 damage leaves fillAmount 0.75.
		WorldManager.instance.DroneHit(25);
		Assert.Equal(0.75f, Find<Image>("health").fillAmount, 3);
		// The crosshair follows the drone only after a step, hence the wait; from (-40, 15, 200)
		// its anchored y is expected between 400 and 500.
		WorldManager.instance.droneObject.transform.position = new Vector3(-40, 15, 200);
		Host.Run("wait 0.1");
		Assert.InRange(Find<RectTransform>("crosshair").anchoredPosition.y, 400, 500);
	}

	[Fact]
	public void StickSteersAndLandCrashFailsBackToTheHangar()
	{
		WorldManager w = Mission07();
		// The stick takes x then y. Full right for one second carries the drone past x 5, and the
		// speed readout drops from 5.0 to 3.8 km/h.
		Host.Run("stick 1 0");
		Host.Run("wait 1");
		Assert.True(w.droneObject.transform.position.x > 5);
		Assert.Contains("3.8 km/h", Host.Run("screen"));
		// Full down for five seconds flies the drone into the ground, which is expected to destroy
		// it, show the fail popup and log a big explosion.
		Host.Run("stick 0 -1");
		Host.Run("wait 5");
		Assert.True(w.GetDrone() == null);
		Assert.True(Popup.IsVisible());
		Assert.Contains("explosion Big", Engine.Log);
		// The second fail button returns to the hangar through an interstitial, landing on the
		// Weapon stage with no HUD.
		Host.Run("click popup_button_second");
		Assert.Contains("[Admob] interstitial shown", Engine.Log);
		Host.Run("wait 0.1");
		Assert.True(GameObject.Find("Weapon") != null && GameObject.Find("hud") == null);
	}

	[Fact]
	public void RestoreGivesBackTheStartingAmmoAndRestarts()
	{
		Host.Setup();
		// Ammo is set before the scene loads, so 5 is the starting amount that restore must bring
		// back.
		PlayerInfo.SetWeaponAmmo(Constants.Weapons.LavaBall, 5);
		Constants.currentScene = 6;
		SceneManager.LoadScene("Mission07");
		Host.Run("wait 0.1");
		WorldManager first = WorldManager.instance;
		first.fightUI.SpendAmmo(Constants.Weapons.LavaBall, 3);
		// The crash keeps the spent ammo, so 5 - 3 leaves 2 stored until the first popup button
		// restarts.
		first.DroneCrashed(first.drone.GetPosition());
		Assert.Equal(2, PlayerInfo.GetWeaponAmmo(Constants.Weapons.LavaBall));
		Host.Run("click popup_button_first");
		Host.Run("wait 0.5");
		Assert.Equal(5, PlayerInfo.GetWeaponAmmo(Constants.Weapons.LavaBall));
		// Restart is a fresh scene load, so a new WorldManager with a live drone replaces the
		// first one.
		Assert.True(WorldManager.instance != first && WorldManager.instance.GetDrone() != null);
	}

	[Fact]
	public void LastTargetWinsAndCreditsTheEarningsOnce()
	{
		WorldManager w = Mission07();
		// During the fight, Get with false is expected to stay at the banked amount, while the
		// plain Get already includes what the kills earned.
		long money = PlayerInfo.Get(PlayerInfo.Param.Money, false);
		foreach (string t in new[] { "house_1", "house_2", "turret", "jeep" })
		{
			// A second hit in the same step, as a second bullet gives, counts the kill once.
			IDestroyableEnemy enemy = GameObject.Find(t).GetComponent<IDestroyableEnemy>();
			enemy.Hit(1000);
			enemy.Hit(1000);
		}
		Assert.False(w.isMissionComplete);
		// The four targets earn 2300 before the win. Killing the tank ends the mission and banks
		// 3300 in all, so 1000 comes with that last kill.
		Assert.Equal(money + 2300, PlayerInfo.Get(PlayerInfo.Param.Money));
		Assert.Equal(money, PlayerInfo.Get(PlayerInfo.Param.Money, false));
		Kill("tank");
		Assert.True(w.isMissionComplete && GameObject.Find("mission_complete") != null);
		Assert.Equal(money + 3300, PlayerInfo.Get(PlayerInfo.Param.Money, false));
		Assert.Equal(money + 3300, PlayerInfo.Get(PlayerInfo.Param.Money));
		Assert.Equal(MissionList.State.Completed, MissionList.GetState(6));
		// A crash and a bonus recount after the win must neither credit the money again nor show
		// the fail popup.
		w.DroneCrashed(Vector3.zero);
		w.bonuses.SetUserBonuses();
		Assert.Equal(money + 3300, PlayerInfo.Get(PlayerInfo.Param.Money, false));
		Assert.False(Popup.IsVisible());
		Host.Run("click button_complete_hangar");
		Assert.True(GameObject.Find("Weapon") != null);
	}

	[Fact]
	public void LosingTheLastAllyFails()
	{
		WorldManager w = Mission07();
		// The ally counter reaches the HUD after a step, and only losing the second of the two
		// allies fails the mission.
		Kill("ally_1");
		Assert.False(Popup.IsVisible());
		Host.Run("wait 0.1");
		Assert.Contains("Allies left : 1/2", Host.Run("screen"));
		Kill("ally_2");
		Assert.True(Popup.IsVisible() && !w.isMissionComplete);
	}

	[Fact]
	public void DroneHitToZeroIsACrash()
	{
		WorldManager w = Mission07();
		// Two hits of 60: the first leaves the drone alive, and the second takes its health to
		// zero or below, which counts as a crash with the fail popup.
		w.DroneHit(60);
		Assert.True(w.GetDrone() != null && !Popup.IsVisible());
		w.DroneHit(60);
		Assert.True(w.GetDrone() == null && Popup.IsVisible());
	}

	[Fact]
	public void ObjectivesCountTheirVehicles()
	{
		WorldManager w = Mission07();
		// A house is not a vehicle, so only the jeep counts toward objective 0; the tank then
		// brings it to 2/2, which the HUD shows as done.
		Kill("house_1");
		Kill("jeep");
		Assert.Equal(1, w.objectivesCompletedCount[0]);
		Host.Run("wait 0.1");
		Assert.Contains("Destroy the vehicles 1/2", Host.Run("screen"));
		Kill("tank");
		Host.Run("wait 0.1");
		Assert.Contains("Destroy the vehicles done", Host.Run("screen"));
	}

	[Fact]
	public void PauseMissionInfoAndCameraToggle()
	{
		WorldManager w = Mission07();
		// Pause and the mission info popup both stop time with timeScale 0, and closing either
		// sets it back to 1.
		Host.Run("click button_pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("pause_window") != null && Object.FindObjectOfType<TopPanel>() != null);
		Host.Run("click button_pause_close");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameObject.Find("pause_window") == null && Object.FindObjectOfType<TopPanel>() == null);
		Host.Run("click button_mission_info");
		Assert.True(Popup.IsVisible() && Time.timeScale == 0f);
		Host.Run("click popup_button_first");
		Assert.True(!Popup.IsVisible() && Time.timeScale == 1f);
		// The camera button cycles three views: Front with the cabin speed readout, then a view
		// pitched 90 degrees down, then back to Main.
		Host.Run("click button_camera");
		Assert.Equal(DroneCameraController.CamType.Front, w.droneCamera.GetCurrentCam());
		Assert.Contains("cabine_speed: 5", Host.Run("screen"));
		Host.Run("click button_camera");
		Host.Run("wait 0.1");
		Assert.Equal(90f, w.droneCamera.transform.eulerAngles.x, 1);
		Host.Run("click button_camera");
		Assert.Equal(DroneCameraController.CamType.Main, w.droneCamera.GetCurrentCam());
		// Leaving for the hangar from pause must restore timeScale to 1.
		Host.Run("click button_pause");
		Host.Run("click button_pause_hangar");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void MoneyAndHealthPickups()
	{
		WorldManager w = Mission07();
		long money = PlayerInfo.Get(PlayerInfo.Param.Money);
		// The drone's starting path reaches the money pickup within 3.5 s, which adds MONEYVALUE
		// and removes the pickup.
		Host.Run("wait 3.5");
		Assert.Equal(money + (long)CollectableItem.MONEYVALUE, PlayerInfo.Get(PlayerInfo.Param.Money));
		Assert.True(GameObject.Find("pickup_money") == null);
		// A hit of 60 leaves 0.4 of the bar. Placing the drone 10 units short of the health pickup
		// lets it fly in, and the expected 0.9 means the pickup restores half the bar.
		w.DroneHit(60);
		w.droneObject.transform.position = GameObject.Find("pickup_health").transform.position - new Vector3(0, 0, 10);
		Host.Run("wait 0.5");
		Assert.Equal(0.9f, Find<Image>("health").fillAmount, 3);
	}
}
