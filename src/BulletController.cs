using UnityEngine;

/// <summary>
/// A pooled bullet: flies straight from where it is fired and goes inactive (free) after its range.
/// </summary>
public class BulletController : MonoBehaviour
{
	public float damage = 1;
	public bool isExplosive = false;
	public float speed = 300;
	public float range = 400;

	float flown;

	public void Launch(Vector3 from, Vector3 direction, float damage, bool isExplosive)
	{
		this.damage = damage;
		this.isExplosive = isExplosive;
		transform.position = from;
		transform.rotation = Quaternion.LookRotation(direction);
		flown = 0;
		gameObject.SetActive(true);
	}

	void FixedUpdate()
	{
		float step = speed * Time.fixedDeltaTime;
		transform.position += transform.forward * step;
		flown += step;
		if (flown > range)
			gameObject.SetActive(false);
	}
}
