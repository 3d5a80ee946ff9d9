using UnityEngine;

/// <summary>
/// A ring of the first tutorial: destroyed when the drone (layer 8) flies through its trigger.
/// </summary>
public class TutorialWaypoint : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 8)
			Destroy(gameObject);
	}
}
