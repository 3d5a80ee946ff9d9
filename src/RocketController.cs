using UnityEngine;

/// <summary>
/// A pooled rocket: flies toward a point, or turns toward a target as it flies, and goes inactive
/// (free) after its range.
/// </summary>
public class RocketController : MonoBehaviour
{
	public float damage;
	public float speed = 120;
	/// <summary>Degrees per second a homing rocket turns.</summary>
	public float turnSpeed = 120;
	public float range = 600;

	Transform target;
	float flown;

	public void Launch(Vector3 from, Vector3 point, float damage)
	{
		Launch(from, null, point - from, damage);
	}

	public void Launch(Vector3 from, Transform target, Vector3 direction, float damage)
	{
		this.damage = damage;
		this.target = target;
		transform.position = from;
		transform.rotation = Quaternion.LookRotation(direction);
		flown = 0;
		gameObject.SetActive(true);
	}

	void FixedUpdate()
	{
		if (target != null)
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(target.position - transform.position), turnSpeed * Time.fixedDeltaTime);
		float step = speed * Time.fixedDeltaTime;
		transform.position += transform.forward * step;
		flown += step;
		if (flown > range)
			gameObject.SetActive(false);
	}
}
