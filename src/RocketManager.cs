/*
 * Fires pooled rockets: Start fills a GOStack of 50 from the Weapons/Rocket resource, and each
 * Shot takes one, sets its layer and launches it, dropping the shot if the pool returns null.
 */
using UnityEngine;

public class RocketManager : MonoBehaviour {

	GOStack rockets;

	void Start() {
		rockets = new GOStack(Resources.Load("Weapons/Rocket") as GameObject, 50, gameObject);
	}

	public void Shot(Vector3 from, Vector3 direction, float damage, int layer) {
		GameObject rocket = rockets.Get();

		if (rocket != null) {
			// Direction's length sets range: from (0,0,0) and direction (0,0,20) aim at (0,0,20).
			Vector3 target = from + direction;
            rocket.layer = layer;
			rocket.GetComponent<RocketController>().Launch(from, target, damage);
		}
	}

	public void Shot(Vector3 from, Transform target, Vector3 direction, float damage, int layer) {
		GameObject rocket = rockets.Get();

		if (rocket != null) {
            rocket.layer = layer;
            rocket.GetComponent<RocketController>().Launch(from, target, direction, damage);
		}
	}

}
