/*
 * Ground handler. When a layer-8 body hits it, it reports a drone crash. For a layer-9 trigger, it
 * spawns a Shot effect for plain bullets and a Small effect for explosive bullets or objects
 * without a BulletController. It then deactivates that object.
 */
using UnityEngine;

public class LandCollider : MonoBehaviour 
{
	void OnCollisionEnter(Collision collision)
	{
		if(WorldManager.IsReady() && collision.gameObject.layer == 8)
		{
			WorldManager.instance.DroneCrashed(collision.gameObject.transform.position);
		}
	}

	void OnTriggerEnter(Collider collision)
	{
		if(WorldManager.IsReady() && collision.gameObject.layer == 9)
		{
			BulletController bullet = collision.GetComponent<BulletController>();
			if(bullet != null)
			{
				if(bullet.isExplosive)
				{
					WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Small , collision.gameObject.transform.position , Vector3.one);
				} else {
					WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Shot , collision.gameObject.transform.position , Vector3.one);
				}
			} else {
				WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Small , collision.gameObject.transform.position , Vector3.one);
			}
			

			collision.gameObject.SetActive(false);
		}
	}
}
