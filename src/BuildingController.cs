/*
 * Makes a building a destroyable target that tracks health against the value captured in Start. It
 * takes damage from layer-8 drone contacts and layer-9 projectiles through trigger or collision
 * callbacks. When a hit brings health to zero, it reports the death to WorldManager, spawns a big
 * explosion and destroys itself. A repeating one-second timer counts down the period set by
 * Disable and exposes it as isDisabled. GetHealthProc only gives a real ratio after Start has
 * stored startHealth.
 */
using UnityEngine;
using Dordevel;

public class BuildingController : MonoBehaviour , IDestroyableEnemy
{
	[Tooltip("Является ли врагом")]
	public bool isEnemy = false;
	
	[Tooltip("Здоровье")]
	public float health = 5.0f;

	[Tooltip("Цена за уничтожение")]
	public long price = 100000;

	[Tooltip("Взрывать здание, если в него влетел дрон или он расстрелян пулями")]
	public bool isExplosive = true;

	public float startHealth
	{
		get;
		private set;
	}

	private float disableTime = 0;

	public bool isDisabled
	{
		get;
		private set;
	}

	private Collider collider = null;

	void Start()
	{
		// Layer 11 is the layer MissionAreaCollider reacts to, so buildings can set off mission
		// areas.
		gameObject.layer = 11;

		// Without a MeshCollider, a BoxCollider is used as a trigger so projectiles reach
		// OnTriggerEnter. An existing MeshCollider is reused with its trigger setting left as it
		// is, so its contacts may arrive through OnCollisionEnter instead.
		if(gameObject.GetComponent<MeshCollider>() == null)
		{
			collider = gameObject.transform.GetOrAddComponent<BoxCollider>();
			collider.isTrigger = true;
		} else {
			collider = gameObject.transform.GetOrAddComponent<MeshCollider>();		
		}

		// Baseline for GetHealthProc and for EnemyLabel's health bar.
		startHealth = health;

		// Clearing pending invokes first leaves a single UpdateDisable schedule on this component.
		CancelInvoke();
		InvokeRepeating("UpdateDisable" , 1 , 1);
	}

	public long GetPrice()
	{
		return price;
	}

	public bool IsEnemy()
	{
		return isEnemy;
	}

	public float GetHealthProc()
	{
		// Health 2.5 out of a startHealth of 5 gives 0.5. Before Start, startHealth is 0, so the
		// division yields infinity or NaN.
		return health/startHealth;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	/// <summary>
	/// Runs once per second and subtracts 1 per tick. Disable(15) keeps isDisabled true for 15
	/// ticks. Disable(2.5) keeps it true for 3 ticks (2.5, 1.5, 0.5), and the value then goes to
	/// -0.5 and turns it off.
	/// </summary>
	private void UpdateDisable()
	{
		if(disableTime <= 0)
		{
			isDisabled = false;
		} else {
			isDisabled = true;
			disableTime --;
		}
	}

	/// <summary>
	/// Overwrites any remaining time instead of adding to it, and the flag only changes on the next
	/// UpdateDisable tick.
	/// </summary>
	public void Disable(float time)
	{
		disableTime = time;
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (WorldManager.IsReady()) {
			if (gameObject != null && gameObject.activeSelf)
			{
				if(collider.gameObject.layer == 8)
				{
					// DRONE ENTER
					if(isExplosive)
					{
						// An explosive building takes a fixed 50 damage, but the drone crash is
						// reported whether or not isExplosive is set.
						this.Hit(50 , isBigBullet : true , expl : true);
					}
					WorldManager.instance.DroneCrashed(collider.gameObject.transform.position);
				}

				// The projectile is deactivated right away, whatever component it carries, so it
				// raises no further triggers.
				if(collider.gameObject.layer == 9 && collider.gameObject.activeSelf)
				{
					// ENEMY BULLET ENTER
					collider.gameObject.SetActive(false);
					BulletController bullet = collider.GetComponent<BulletController>();
					
					if(bullet != null)
					{
						health -= bullet.damage;
						
						// A non-explosive building can drop to zero or below and stay alive, so it
						// keeps absorbing hits here.
						if(health <= 0 && isExplosive)
						{
							WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big , collider.gameObject.transform.position , Vector3.one);
                            OnDied();
                            gameObject.SetActive(false);
                            Destroy(gameObject);
						} else if(bullet.isExplosive) {
							WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Small , collider.gameObject.transform.position , Vector3.one);
						} else {
							WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Shot , collider.gameObject.transform.position , Vector3.one);							
						}
					}

					// Both components are checked, so an object carrying both a BulletController
					// and a RocketController applies both damages.
					RocketController rocket = collider.GetComponent<RocketController>();
					
					if(rocket != null)
					{
						health -= rocket.damage;
						
						if(health <= 0 && isExplosive)
						{
							WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big , collider.gameObject.transform.position , Vector3.one);
                            OnDied();
                            gameObject.SetActive(false);
                            Destroy(gameObject);
						} else {
							WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Small , collider.gameObject.transform.position , Vector3.one);
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Unlike the trigger path, Hit destroys the building at zero health whether or not isExplosive
    /// is set, and it does nothing once the object is inactive.
    /// </summary>
    public void Hit(float damage, bool isBigBullet = true, bool expl = true)
    {
        if (!gameObject.activeSelf)
            return;
        health -= damage;

        if (health <= 0)
        {
            // The explosion is placed at the building's own collider, not at the projectile.
            WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big, collider.gameObject.transform.position, Vector3.one);
            OnDied();
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// This path handles non-trigger colliders. Layer-9 projectiles are only deactivated here and
    /// deal no damage.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
	{
		if (WorldManager.IsReady())
		{
			if (collision.gameObject.layer == 8)
			{
				// DRONE ENTERS
				if(isExplosive)
				{
					Hit(50 , isBigBullet : true , expl : true);
				}
				WorldManager.instance.DroneCrashed(collision.gameObject.transform.position);
				return;
			}
			if (collision.gameObject.layer == 9)
			{
				// ENEMY BULLET ENTERS
				Debug.Log("test");
				collision.gameObject.SetActive(false);
				return;
			}
		}
	}

    /// <summary>
    /// Called before deactivation so that WorldManager still receives a live object.
    /// </summary>
    void OnDied() {
        WorldManager.instance.ObjectDied(this);
    }

}
