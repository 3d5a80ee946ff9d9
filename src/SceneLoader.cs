using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading scene's script: loads the current mission's scene.
/// </summary>
public class SceneLoader : MonoBehaviour
{
	void Start()
	{
		string scene = Constants.missionScenes[Constants.currentScene];
		Debug.Log("Loading " + scene);
		SceneManager.LoadScene(scene);
	}
}
