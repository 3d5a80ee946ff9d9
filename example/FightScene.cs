/*
 * Builds the fight scenes and their prefabs in code. Register adds one scene builder per
 * Constants.missionScenes entry, plus builders for the target label and each explosion kind. Each
 * scene first runs BuildShared, which creates the HUD, the drone and its weapons, the camera, the
 * ground, the ExplosionManager and a WorldManager holding them all, and returns the handles in a
 * Parts. Scenes named "Tutorial..." then get a skip button and go to TutorialScenes.Build; every
 * other scene gets BuildMission07's objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The fight scenes as a scene file would hold them: the parts all fights share (HUD, drone,
/// camera, land, world, pause window), Mission07's objects, and for the tutorials a skip button
/// before TutorialScenes adds the rest.
/// </summary>
public static class FightScene
{
	/// <summary>
	/// The shared parts a tutorial builder wires its objects to.
	/// </summary>
	public class Parts
	{
		public WorldManager world;
		public FightUIController ui;
		public RectTransform canvas;
		/// <summary>
		/// The HUD's pause, weapon switch and camera toggle buttons, handed to the tutorial
		/// controllers that need them.
		/// </summary>
		public GameObject pauseButton, switchButton, camButton;
	}

	/// <summary>
	/// Host.Setup calls this after Engine.Reset and before loading Menu, so the builders exist
	/// before any scene is requested.
	/// </summary>
	public static void Register()
	{
		for (int i = 0; i < Constants.missionScenes.Length; i++)
		{
			// These are locals inside the loop, so each delegate keeps its own scene and number;
			// index 0 becomes number 1, TutorialScenes.Build's first case.
			int number = i + 1;
			string scene = Constants.missionScenes[i];
			Engine.RegisterScene(scene, delegate
			{
				Parts parts = BuildShared();
				if (scene.StartsWith("Tutorial"))
				{
					Button("button_skip_tutorial", parts.canvas, 1800, 1000, parts.ui.SkipTutorial, "tutorial_skip");
					TutorialScenes.Build(number, parts);
				}
				else
					BuildMission07(parts);
			});
		}
		Engine.RegisterPrefab("UI/TargetLabel", delegate
		{
			GameObject go = new GameObject("TargetLabel");
			go.AddComponent<TargetLabel>();
			go.AddComponent<Image>();
			return go;
		});
		// One prefab per ExplosionManager.Explosion name, at the "Effects/Explosion" + name paths
		// that BuildShared loads; a kind Big would give object explosion_big.
		foreach (string kind in System.Enum.GetNames(typeof(ExplosionManager.Explosion)))
			Engine.RegisterPrefab("Effects/Explosion" + kind, delegate
			{
				GameObject go = new GameObject("explosion_" + kind.ToLower());
				go.AddComponent<ParticleSystem>();
				return go;
			});
	}

	/// <summary>
	/// The parent is set with world position not kept, then localPosition, so position is relative
	/// to parent; a null parent leaves it at the root in world space.
	/// </summary>
	internal static GameObject Node(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go;
	}

	static T UI<T>(string name, Transform parent, float x, float y) where T : Component
	{
		return Node(name, parent, new Vector3(x, y, 0)).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, float x, float y, string key = null)
	{
		Text t = UI<Text>(name, parent, x, y);
		if (key != null)
			t.text = Localizator.s(key);
		return t;
	}

	/// <summary>
	/// The Image is the button's graphic; with a key, a localized NAME_label child sits at its
	/// centre. Returns the object, not the Button.
	/// </summary>
	static GameObject Button(string name, Transform parent, float x, float y, UnityAction onClick, string key = null)
	{
		GameObject go = UI<Image>(name, parent, x, y).gameObject;
		go.AddComponent<Button>().onClick.AddListener(onClick);
		if (key != null)
			Label(name + "_label", go.transform, 0, 0, key);
		return go;
	}

	/// <summary>
	/// A root object with a box collider of the given size; with body, a Rigidbody without gravity
	/// and with drag 1. Callers reach the collider through GetComponent.
	/// </summary>
	static T Solid<T>(string name, Vector3 position, Vector3 size, bool body = false) where T : Component
	{
		GameObject go = Node(name, null, position);
		go.AddComponent<BoxCollider>().size = size;
		if (body)
		{
			Rigidbody rb = go.AddComponent<Rigidbody>();
			rb.useGravity = false;
			rb.drag = 1f;
		}
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The pointer image is on the label itself and the health bar is 40 units below it; left
	/// inactive so it does not show as built.
	/// </summary>
	static EnemyLabel LabelTemplate(string name, Transform parent)
	{
		EnemyLabel l = UI<EnemyLabel>(name, parent, 0, 0);
		l.pointer = l.gameObject.AddComponent<Image>();
		l.health = UI<Image>(name + "_health", l.transform, 0, -40);
		l.gameObject.SetActive(false);
		return l;
	}

	static Parts BuildShared()
	{
		Parts p = new Parts();
		GameObject world = Node("world", null, Vector3.zero);

		// HUD canvas: 1920x1080, the lower-left corner at anchored (0, 0).
		GameObject hud = Node("hud", null, Vector3.zero);
		p.canvas = (RectTransform)hud.transform;
		p.canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
		FightUIController ui = p.ui = hud.AddComponent<FightUIController>();
		Transform h = hud.transform;

		ui.joystick = UI<CnControls.SimpleJoystick>("joystick", h, 200, 200);
		ui.accel = UI<CnControls.AccelerometerControl>("accel", h, 0, 0);
		ui.AccelCalibrate = ui.accel.gameObject.AddComponent<AccelCalibrate>();

		ui.shootings = Node("shootings", h, Vector3.zero);
		Transform s = ui.shootings.transform;
		// Fire, special, switch, crosshair and locker live under shootings, so deactivating that
		// one object hides them together.
		ui.fireButton = UI<Image>("button_fire", s, 1750, 150).gameObject;
		ui.otherWeaponButton = UI<Image>("button_special", s, 1750, 330).gameObject;
		ui.refillIcon = UI<Image>("refill_icon", ui.otherWeaponButton.transform, 0, 0).gameObject;
		ui.shotAddIcon = UI<Image>("shot_icon", ui.otherWeaponButton.transform, 0, 0);
		ui.ammoCountText = Label("ammo_count", ui.otherWeaponButton.transform, 0, -60);
		p.switchButton = ui.switchWeapon = Button("button_switch", s, 1600, 330, delegate { p.ui.SwitchWeapon(); });
		ui.switchWeaponIcon = UI<Image>("weapon_icon", ui.switchWeapon.transform, 0, 0);
		ui.cross = (RectTransform)UI<Image>("crosshair", s, 960, 540).transform;
		ui.lockerCursor = UI<Image>("locker", s, 960, 540);

		ui.healthAll = Node("health_panel", h, new Vector3(960, 1040, 0));
		ui.health = UI<Image>("health", ui.healthAll.transform, 0, 0);

		ui.missionInfo = Node("mission_info", h, new Vector3(150, 1000, 0));
		ui.missionText = Label("mission_text", ui.missionInfo.transform, 0, 0);
		Button("button_mission_info", ui.missionInfo.transform, -100, 0, ui.ShowMissionInfo);

		p.camButton = ui.toggleCam = Button("button_camera", h, 1800, 700, ui.ChangeCam);
		p.pauseButton = Button("button_pause", h, 1850, 1000, ui.ShowPause);
		ui.distanceText = Label("speed_distance", h, 960, 80);
		ui.msg = Label("message", h, 960, 800);

		ui.cabine = UI<TrainCabine>("cabine", h, 960, 200);
		ui.cabine.speed = Label("cabine_speed", ui.cabine.transform, -100, 0);
		ui.cabine.distance = Label("cabine_distance", ui.cabine.transform, 100, 0);
		ui.cabine.gameObject.SetActive(false);

		ui.radar = UI<RadarController>("radar", h, 1750, 900);
		ui.radar.enemyBlip = (RectTransform)UI<Image>("blip_enemy", ui.radar.transform, 0, 0).transform;
		ui.radar.friendBlip = (RectTransform)UI<Image>("blip_friend", ui.radar.transform, 0, 0).transform;
		ui.radar.enemyBlip.gameObject.SetActive(false);
		ui.radar.friendBlip.gameObject.SetActive(false);

		// Slots and sprites are indexed by each weapon's enum value, cast from i. With 5 weapons,
		// weapons / 2 is 2, so slots sit at x = -180, -90, 0, 90, 180.
		int weapons = System.Enum.GetNames(typeof(Constants.Weapons)).Length;
		ui.FightInventoryPanel = UI<FightInventoryPanel>("inventory", h, 960, 150);
		ui.FightInventoryPanel.slots = new Image[weapons];
		ui.weaponButtons = new Sprite[weapons];
		ui.weaponCursors = new Sprite[weapons];
		for (int i = 0; i < weapons; i++)
		{
			string w = ((Constants.Weapons)i).ToString();
			ui.FightInventoryPanel.slots[i] = UI<Image>("slot_" + w, ui.FightInventoryPanel.transform, (i - weapons / 2) * 90, 0);
			ui.weaponButtons[i] = Resources.Load<Sprite>("UI/weapon_" + w);
			ui.weaponCursors[i] = Resources.Load<Sprite>("UI/cursor_" + w);
		}

		ui.enemyLabelTpl = LabelTemplate("label_enemy", h).gameObject;
		ui.friendLabelTpl = LabelTemplate("label_friend", h).gameObject;
		ui.autotargetLabelTpl = LabelTemplate("label_autotarget", h).gameObject;

		ui.tutorial = UI<TutorialHighlight>("tutorial_overlay", h, 960, 540);
		ui.tutorial.bg = UI<Image>("tutorial_bg", ui.tutorial.transform, 0, 0);
		ui.tutorial.hint = Label("tutorial_hint", ui.tutorial.transform, 0, 0);

		ui.missionCompletePopup = Node("mission_complete", h, new Vector3(960, 540, 0));
		Label("mission_complete_title", ui.missionCompletePopup.transform, 0, 100, "mission_victory");
		Button("button_complete_hangar", ui.missionCompletePopup.transform, 0, -100, ui.GoHangar, "return_hangar");

		WindowPauseController pause = UI<WindowPauseController>("pause_window", h, 960, 540);
		Label("pause_title", pause.transform, 0, 200, "pause_title");
		Button("button_pause_close", pause.transform, 0, 0, pause.Close, "resume");
		// The only entry in pause.buttons; its listener looks up WorldManager.instance when
		// clicked rather than using p.world.
		pause.buttons = new[] { Button("button_pause_hangar", pause.transform, 0, -150, delegate { WorldManager.instance.GoHangar(); }, "return_hangar") };
		pause.gameObject.SetActive(false);

		// The drone: layer 8, a body that does not fall, its weapons from WeaponsSetup.
		GameObject d = Node("drone", null, new Vector3(0, 50, 0));
		d.layer = 8;
		d.AddComponent<Rigidbody>().useGravity = false;
		d.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
		DroneController drone = d.AddComponent<DroneController>();
		drone.weaponCtrl = WeaponsSetup.Attach(d);

		GameObject cam = Node("camera", null, Vector3.zero);
		cam.AddComponent<Camera>();
		cam.AddComponent<BlurOptimized>().enabled = false;
		DroneCameraController camera = cam.AddComponent<DroneCameraController>();
		camera.drone = d.transform;

		GameObject land = Node("land", null, new Vector3(0, -5, 0));
		// A 10-unit-thick slab centred at y = -5, so its top face is at y = 0, the ground the
		// buildings and vehicles below rest on.
		land.AddComponent<BoxCollider>().size = new Vector3(5000, 10, 5000);
		land.AddComponent<LandCollider>();

		ExplosionManager explosions = world.AddComponent<ExplosionManager>();
		string[] kinds = System.Enum.GetNames(typeof(ExplosionManager.Explosion));
		explosions.effects = new GameObject[kinds.Length];
		// Loaded in enum name order, so effects[i] matches the Explosion at position i, from the
		// prefabs Register adds.
		for (int i = 0; i < kinds.Length; i++)
			explosions.effects[i] = Resources.Load<GameObject>("Effects/Explosion" + kinds[i]);

		// The WorldManager gets the references the builders share; tutorials and BuildMission07
		// add targets and objectives afterwards.
		p.world = world.AddComponent<WorldManager>();
		p.world.fightUI = ui;
		p.world.drone = drone;
		p.world.droneObject = d;
		p.world.droneCamera = camera;
		p.world.tutorial = ui.tutorial;
		p.world.explosions = explosions;
		return p;
	}

	/// <summary>
	/// An enemy cube of edge size; with size 20 at y = 10 it spans y 0 to 20, resting on the
	/// ground.
	/// </summary>
	internal static BuildingController Building(string name, Vector3 position, float size, float health, long price)
	{
		BuildingController b = Solid<BuildingController>(name, position, Vector3.one * size);
		b.isEnemy = true;
		b.health = health;
		b.price = price;
		return b;
	}

	/// <summary>
	/// Each waypoint becomes a root node NAME_waypointI in the given order; no waypoints leave an
	/// empty array.
	/// </summary>
	internal static VechicleController Vehicle(string name, Vector3 position, bool enemy, float speed, params Vector3[] waypoints)
	{
		VechicleController v = Solid<VechicleController>(name, position, new Vector3(4, 3, 6), true);
		v.isEnemy = enemy;
		v.speed = speed;
		v.accuracy = 5;
		v.waypoints = new Transform[waypoints.Length];
		for (int i = 0; i < waypoints.Length; i++)
			v.waypoints[i] = Node(name + "_waypoint" + i, null, waypoints[i]).transform;
		return v;
	}

	/// <summary>
	/// A 6-unit trigger cube, so it is detected without blocking what touches it.
	/// </summary>
	static CollectableItem Pickup(string name, Vector3 position, CollectableItem.CollectableItemType type)
	{
		CollectableItem item = Solid<CollectableItem>(name, position, Vector3.one * 6);
		item.GetComponent<BoxCollider>().isTrigger = true;
		item.Type = type;
		return item;
	}

	/// <summary>
	/// The convoy: houses and a turret ahead of the drone, a jeep on a loop, a tank driving at the
	/// allies' area, and pickups on the way.
	/// </summary>
	static void BuildMission07(Parts p)
	{
		WorldManager w = p.world;
		// Both pickups are at the drone's starting height of 50 on x = 0, on its path toward +z.
		Pickup("pickup_money", new Vector3(0, 50, 120), CollectableItem.CollectableItemType.Money);
		Pickup("pickup_health", new Vector3(0, 50, 700), CollectableItem.CollectableItemType.Health);

		BuildingController house1 = Building("house_1", new Vector3(-40, 10, 300), 20, 5, 500);
		BuildingController house2 = Building("house_2", new Vector3(40, 10, 340), 20, 5, 500);
		BuildingController turret = Building("turret", new Vector3(0, 5, 450), 10, 10, 1000);
		ShootingEnemyController gun = turret.gameObject.AddComponent<ShootingEnemyController>();
		gun.attackRadius = 200;
		gun.targets = new GameObject[0];
		gun.attackSucces = 0.5f;
		gun.minDamage = 5;
		gun.maxDamage = 10;
		gun.minReloadTime = 1.5f;
		gun.maxReloadTime = 2.5f;
		Node("turret_radar", turret.transform, new Vector3(0, 6, 0)).AddComponent<Rotator>().coeff = 2;

		// The jeep starts at one corner of a 120 by 120 square and lists that corner again as its
		// last waypoint; loopWaypoints sends it round again.
		VechicleController jeep = Vehicle("jeep", new Vector3(-60, 2, 380), true, 8, new Vector3(60, 2, 380), new Vector3(60, 2, 260), new Vector3(-60, 2, 260), new Vector3(-60, 2, 380));
		jeep.loopWaypoints = true;
		jeep.stopRadius = 40;
		jeep.health = 3;
		jeep.price = 300;

		VechicleController ally1 = Vehicle("ally_1", new Vector3(140, 2, 1000), false, 0);
		VechicleController ally2 = Vehicle("ally_2", new Vector3(160, 2, 1010), false, 0);
		ally1.health = ally2.health = 20;
		// A trigger box centred on (150, 1000), spanning x 90 to 210 and z 940 to 1060, so both
		// allies are inside it.
		Solid<MissionAreaCollider>("mission_area", new Vector3(150, 5, 1000), new Vector3(120, 20, 120)).GetComponent<BoxCollider>().isTrigger = true;

		// Starts 400 units short of the area, at speed 4, with one waypoint at the area's centre;
		// its gun's only listed targets are the two allies.
		VechicleController tank = Vehicle("tank", new Vector3(150, 2, 600), true, 4, new Vector3(150, 2, 1000));
		tank.health = 8;
		tank.price = 1000;
		ShootingEnemyController tankGun = tank.gameObject.AddComponent<ShootingEnemyController>();
		tankGun.attackRadius = 100;
		tankGun.targets = new[] { ally1.gameObject, ally2.gameObject };
		tankGun.minDamage = 2;
		tankGun.maxDamage = 4;

		w.targets = new List<GameObject> { house1.gameObject, house2.gameObject, turret.gameObject, jeep.gameObject, tank.gameObject };
		w.friends = new List<GameObject> { ally1.gameObject, ally2.gameObject };
		foreach (GameObject t in w.targets)
			WeaponsSetup.MakeFireable(t);
		// One objective holding only the jeep and tank; the houses and turret are targets but not
		// part of it.
		WorldManager.Objective vehicles = new WorldManager.Objective();
		vehicles.objects = new List<GameObject> { jeep.gameObject, tank.gameObject };
		w.objectives = new List<WorldManager.Objective> { vehicles };
	}
}
