using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the menu's window manager: leaves the menu for a fight.
/// </summary>
public class BaseManager : MonoBehaviour
{
	/// <summary>
	/// Loads the loading scene, whose SceneLoader then loads the current mission.
	/// </summary>
	public void GoFight(string loadingScene)
	{
		SceneManager.LoadScene(loadingScene);
	}
}
