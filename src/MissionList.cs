using UnityEngine;

/// <summary>
/// The missions in the order of Constants.missionScenes: texts from the strings file, states in
/// PlayerPrefs. Mission 0 is open from the start.
/// </summary>
public static class MissionList
{
	public enum State { Locked, Open, Completed }

	public static int GetCount()
	{
		return Constants.missionScenes.Length;
	}

	public static string GetName(int mission)
	{
		return (Constants.missionScenes[mission] + "_name").s();
	}

	public static string GetDescr(int mission)
	{
		return (Constants.missionScenes[mission] + "_descr").s();
	}

	public static string GetObjective(int mission, int objective)
	{
		return (Constants.missionScenes[mission] + "_objective" + objective).s();
	}

	public static State GetState(int mission)
	{
		return (State)PlayerPrefs.GetInt("mission_state_" + mission, mission == 0 ? (int)State.Open : (int)State.Locked);
	}

	/// <summary>
	/// Marks the mission completed, opens the next one and makes it the current scene.
	/// </summary>
	public static void Complete(int mission)
	{
		PlayerPrefs.SetInt("mission_state_" + mission, (int)State.Completed);
		if (mission + 1 < GetCount())
		{
			if (GetState(mission + 1) == State.Locked)
				PlayerPrefs.SetInt("mission_state_" + (mission + 1), (int)State.Open);
			Constants.currentScene = mission + 1;
		}
	}
}
