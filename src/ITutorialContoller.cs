using UnityEngine;

/// <summary>
/// A tutorial scene's script; WorldManager calls Init when the fight starts.
/// </summary>
public abstract class ITutorialContoller : MonoBehaviour
{
	public abstract void Init();
}
