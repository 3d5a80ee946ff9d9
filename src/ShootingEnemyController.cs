/*
 * Lets a vehicle or building fire at targets within attackRadius. Each unpaused frame, unless its
 * own vehicle or building controller is disabled, it picks the nearest non-null entry of targets
 * inside the radius. If none qualifies, it falls back to the drone, and it fires once the reload
 * time has passed. A shot succeeds with probability attackSucces. A hit on the drone goes through
 * WorldManager with a cloud explosion, while another target is damaged only if it has a
 * VechicleController. An attackRadius of 0 turns shooting off.
 */
using UnityEngine;

public class ShootingEnemyController : MonoBehaviour {

    [Tooltip("Радиус, при попадании дрона в который юнит начинает стрелять")]
    public float attackRadius = 0.0f;
    private float attackRadiusSqr;

    [Tooltip("Цели (если не указано - только дрон)")]
    public GameObject[] targets;

    private float nextShot = 0;
	private VechicleController vechicle;
	private BuildingController building;

    [Tooltip("Вероятность, что юнит нанесет урон [0..1]")]
    public float attackSucces = 1;
    [Tooltip("Минимальный урон")]
    public float minDamage = 1.0f;
    [Tooltip("Максимальный урон")]
    public float maxDamage = 1.0f;

    [Tooltip("Время перезарядки - минимум")]
    public float minReloadTime = 1.0f;
    [Tooltip("Время перезарядки - максимум")]
    public float maxReloadTime = 1.0f;

    // Use this for initialization
    void Start()
    {
        // Squared once so that distances can be compared with sqrMagnitude, which needs no square
        // root.
        attackRadiusSqr = attackRadius * attackRadius;
		vechicle = GetComponent<VechicleController>();
		building = GetComponent<BuildingController>();
    }
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.timeScale == 0)
		{
			return ;
		}

		if(vechicle != null && vechicle.isDisabled)
		{
			return ;
		}

        if(building != null && building.isDisabled)
		{
			return ;
		}

		if(attackRadius > 0)
		{
			GameObject target = GetActiveNearestTarget();
			if(target != null)
			{
				if(nextShot < Time.time)
				{
					Shot(target);
					// The reload is picked at random for each shot. With min 1 and max 3, the next
					// shot comes 1 to 3 seconds later.
					nextShot = Time.time + UnityEngine.Random.Range(minReloadTime , maxReloadTime);
				}
			}
		}
	}

    GameObject GetActiveNearestTarget()
    {
        // Starting from the squared radius, only targets inside the radius count. Because the test
        // uses <=, a tie goes to the later entry.
        float dist = attackRadiusSqr;
        GameObject target = null;

        foreach (GameObject go in targets)
        {
            if(go != null)
            {
                float cdist = (go.transform.position - transform.position).sqrMagnitude;
                if(cdist <= dist)
                {
                    dist = cdist;
                    target = go;
                }
            }
        }

        if (target == null)
        {
            if (WorldManager.instance.GetDrone() != null)
            {
                // No listed target was chosen, so dist is still attackRadiusSqr, and the drone
                // must be inside the same radius.
                if ((WorldManager.instance.droneObject.transform.position - transform.position).sqrMagnitude <= dist)
                {
                    return WorldManager.instance.droneObject;
                }
                else
                {
                    return null;
                }
            } else
            {
                return null;
            }
        } else
        {
            return target;
        }
    }

    private void Shot(GameObject target)
    {
        if(target != null)
        {
            // With attackSucces 0.7, about 70% of shots land. When a shot at the drone misses,
            // only the cloud explosion without damage plays.
            float succ = UnityEngine.Random.Range(0f , 1f);

            if (succ < this.attackSucces)
            {
                // Shot complete
                float dmg = minDamage != maxDamage ? UnityEngine.Random.Range(minDamage , maxDamage) : minDamage;
                if( target == WorldManager.instance.droneObject)
                {
                    WorldManager.instance.DroneHit(dmg);
                    WorldManager.instance.DroneCloudExplosion(true);
                } else 
                {
                    VechicleController vc = target.GetComponent<VechicleController>();
                    if(vc != null)
                    {
                        vc.Hit(dmg, true, true);
                    }
                }
            } else if(target == WorldManager.instance.droneObject)
            {
                WorldManager.instance.DroneCloudExplosion(false);
            }
        }
    }
}
