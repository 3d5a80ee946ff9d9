using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each tutorial scene's own objects on the shared fight parts: its controller with its fields,
/// and its targets. The drone starts at (0, 50, 0) flying toward +z; the autopilot's point1 is
/// where it aims when the hints begin.
/// </summary>
public static class TutorialScenes
{
	public static void Build(int number, FightScene.Parts parts)
	{
		GameObject go = new GameObject("tutorial");
		List<GameObject> targets = parts.world.targets = new List<GameObject>();
		switch (number)
		{
			case 1:
				Tutorial01Contoller t1 = go.AddComponent<Tutorial01Contoller>();
				t1.pauseBtn = parts.pauseButton;
				t1.point1 = Point(0, 50, 400);
				for (int i = 0; i < 3; i++)
				{
					BoxCollider ring = FightScene.Node("waypoint_" + (i + 1), null, new Vector3(0, 50, 500 + 150 * i)).AddComponent<BoxCollider>();
					ring.size = new Vector3(30, 30, 4);
					ring.isTrigger = true;
					ring.gameObject.AddComponent<TutorialWaypoint>();
				}
				break;
			case 2:
				Tutorial02Contoller t2 = go.AddComponent<Tutorial02Contoller>();
				t2.tank = Vehicle("tank", new Vector3(0, 2, 400), targets);
				t2.point1 = Point(0, 2, 400);
				break;
			case 3:
				Tutorial03Contoller t3 = go.AddComponent<Tutorial03Contoller>();
				t3.switchBtn = parts.switchButton;
				t3.tank = Vehicle("tank", new Vector3(0, 2, 400), targets);
				t3.helicopter = Vehicle("helicopter", new Vector3(-30, 40, 450), targets);
				t3.house = Building("house", new Vector3(30, 10, 420), targets).gameObject;
				t3.point1 = Point(0, 2, 400);
				break;
			case 4:
				Tutorial04Contoller t4 = go.AddComponent<Tutorial04Contoller>();
				t4.camBtn = parts.camButton;
				t4.point1 = Point(0, 50, 1000);
				// Under the drone where the autopilot leaves it after 7 s at 40 units/s.
				Building("house", new Vector3(0, 10, 280), targets);
				break;
			case 5:
				Tutorial05Contoller t5 = go.AddComponent<Tutorial05Contoller>();
				t5.switchBtn = parts.switchButton;
				t5.point1 = Point(0, 50, 1000);
				// Around the strike point 100 units ahead of where the autopilot stops.
				Vehicle("tank", new Vector3(10, 2, 300), targets);
				Building("house", new Vector3(-20, 10, 310), targets);
				break;
			case 6:
				go.AddComponent<Tutorial06Contoller>();
				BuildingController turret = Building("turret", new Vector3(0, 10, 400), targets);
				ShootingEnemyController gun = turret.gameObject.AddComponent<ShootingEnemyController>();
				gun.targets = new GameObject[0];
				gun.attackRadius = 150;
				gun.attackSucces = 0.7f;
				gun.minDamage = 5;
				gun.maxDamage = 10;
				gun.minReloadTime = 1;
				gun.maxReloadTime = 2;
				Vehicle("tank", new Vector3(-30, 2, 450), targets);
				Vehicle("jeep", new Vector3(30, 2, 500), targets);
				break;
		}
		// Tutorials 3 and 6 give the flame, which burns only what can catch fire.
		if (number == 3 || number == 6)
			foreach (GameObject t in targets)
				WeaponsSetup.MakeFireable(t);
	}

	static Transform Point(float x, float y, float z)
	{
		return FightScene.Node("point1", null, new Vector3(x, y, z)).transform;
	}

	static GameObject Vehicle(string name, Vector3 position, List<GameObject> targets)
	{
		VechicleController v = FightScene.Vehicle(name, position, true, 0);
		v.price = 200;
		targets.Add(v.gameObject);
		return v.gameObject;
	}

	static BuildingController Building(string name, Vector3 position, List<GameObject> targets)
	{
		BuildingController b = FightScene.Building(name, position, 20, 5, 500);
		targets.Add(b.gameObject);
		return b;
	}
}
