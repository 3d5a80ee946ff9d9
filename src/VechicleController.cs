/*
 * Drives a unit along its waypoints: it turns in place toward each one, then pushes toward it with
 * physics forces. Movement pauses while WorldManager's drone is inside stopRadius and freezes
 * while a Disable countdown runs. Bullets, rockets and collisions lower its health through Hit,
 * which plays explosion effects and, at zero, reports the death to WorldManager and destroys the
 * object. Start must run before movement, since it derives stopRadiusSqr and startHealth and picks
 * the first waypoint.
 */
using UnityEngine;

public class VechicleController : MonoBehaviour, IDestroyableEnemy
{
    [Header("Объекты-метки. При запуске они исчезают")]
    public Transform[] waypoints;

    [Header("Зациклить движение")]
    public bool loopWaypoints = false;

    [Header("Скорость поворота объекта в град/с")]
    public float angSpeed = 180;

    [Header("Скорость объекта в unit/с")]
    public float speed;

    [Header("Как точно нужно заехать в waypoint, чтобы считать, что доехали до него")]
    public float accuracy = 10;

    /// <summary>
    /// Starts at -1 so the first SetNextWaypoint call selects index 0.
    /// </summary>
    private int currentWaypoint = -1;
    private Vector3 step = Vector3.zero;
    private Vector3 target = Vector3.zero;

    [Header("Коррекция угла модели (если модель повернута лицом не туда)")]
    public float angleCorr = 0;
    
    [Header("Радиус, при попадании дрона в который юнит останавливается")]
    public float stopRadius;
    float stopRadiusSqr;
    
    [Header("Здоровье")]
    public float health = 2;
    public float startHealth { get; private set; }

    [Header("Цена за уничтожение")]
    public long price = 100000;

    [Header("Является ли врагом")]
    public bool isEnemy = true;
    
    /// <summary>
    /// Seconds of remaining disablement; FixedUpdate halts all movement while this is positive.
    /// </summary>
    float disableTime = 0;
    public bool isDisabled { get; private set; }
    
    Collider collider;
    Rigidbody rb;

    bool isMoving;
    bool isRotating;

    /// <summary>
    /// Remember which phase was active when the drone came within stopRadius, so that phase can
    /// resume afterward.
    /// </summary>
    bool needRestoreMoving;
    bool needRestoreRotate;
    
    void Start()
    {
        gameObject.layer = 11;
        stopRadiusSqr = stopRadius * stopRadius;
        // Captured once as the baseline for GetHealthProc; health 2 that drops to 1 reports 0.5.
        startHealth = health;

        collider = gameObject.transform.GetOrAddComponent<Collider>();
        rb = gameObject.transform.GetOrAddComponent<Rigidbody>();

        foreach(var i in waypoints)
            if (i != null)
                i.gameObject.SetActive(false);
        
        SetNextWaypoint();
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
        return health / startHealth;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    private void SetNextWaypoint()
    {
        // Advances the index and wraps to 0 after the last entry when looping. Without looping,
        // reaching the last waypoint falls to the final else and the unit stops. With 3 waypoints,
        // index 2 becomes 0 when looping and halts otherwise. An empty array or a null entry also
        // stops the unit.
        if (currentWaypoint < waypoints.Length - 1 || loopWaypoints)
        {
            if (waypoints.Length > 0)
            {

                if (loopWaypoints)
                {
                    if (currentWaypoint >= waypoints.Length - 1)
                        currentWaypoint = 0;
                    else
                        currentWaypoint++;
                }
                else
                    currentWaypoint++;

                if (waypoints[currentWaypoint] != null)
                {
                    target = waypoints[currentWaypoint].position;
                    // The target is flattened to the unit's own height, so distance and heading
                    // ignore waypoint elevation.
                    target = new Vector3(target.x, transform.position.y, target.z);
                    step = (target - transform.position).normalized * speed;

                    if (rb != null)
                    {
                        rb.velocity = Vector3.zero;
                        rb.angularVelocity = Vector3.zero;
                    }

                    // Each new waypoint starts with a turn in place, and moving begins only when
                    // the rotation phase finishes.
                    isMoving = false;
                    isRotating = true;

                }
                else
                {
                    step = Vector3.zero;
                    isMoving = false;
                    isRotating = false;
                }
            }
            else
            {
                step = Vector3.zero;
                isMoving = false;
                isRotating = false;
            }
        }
        else
        {
            step = Vector3.zero;
            isMoving = false;
            isRotating = false;
        }
    }

    private void FixedUpdate()
    {
        if (disableTime <= 0)
        {
            isDisabled = false;

            if (isMoving)
            {
                // Arrival is a per-axis box test on x and z, not a circle: with accuracy 10, an
                // offset of (9, 0, 9) counts as reached.
                if (Mathf.Abs(transform.position.x - target.x) < accuracy &&
                    Mathf.Abs(transform.position.z - target.z) < accuracy)
                {
                    if (rb != null)
                    {
                        rb.velocity = Vector3.zero;
                        rb.angularVelocity = Vector3.zero;
                    }

                    SetNextWaypoint();
                }
                else
                {
                    if (rb != null)
                    {
                        // The direction is recomputed from the body's current position each step
                        // and applied as a force of size speed, so the unit accelerates rather
                        // than moving at a fixed rate.
                        step = (target - rb.position).normalized * speed;
                        rb.AddForce(step);

                        // Facing follows the velocity only once speed exceeds 1 unit per second.
                        if (rb.velocity.sqrMagnitude > 1)
                        {
                            Quaternion toRotate = rb.rotation;
                            toRotate.eulerAngles = new Vector3(toRotate.eulerAngles.x, Mathf.Atan2(rb.velocity.x, rb.velocity.z) * Mathf.Rad2Deg, toRotate.eulerAngles.z);
                            rb.MoveRotation(toRotate);
                        }
                    }
                    else
                    {
                        // Without a Rigidbody, the unit moves by step, which is speed units per
                        // physics step.
                        transform.position = transform.position + step;
                    }
                }

            }

            if (isRotating)
            {
                if (rb != null)
                {
                    Quaternion toRotate = rb.rotation;
                    float a = Mathf.Atan2(target.x - transform.position.x, target.z - transform.position.z) * Mathf.Rad2Deg + angleCorr;
                    // Turns a fixed angSpeed * fixedDeltaTime toward the target heading each step
                    // and snaps to it once within one step. With angSpeed 180 and a 0.02 s step,
                    // that is 3.6 degrees, so a 90 degree turn takes about 25 steps.
                    toRotate.eulerAngles += new Vector3(0, Mathf.DeltaAngle(toRotate.eulerAngles.y, a) > 0 ? angSpeed * Time.fixedDeltaTime : -angSpeed * Time.fixedDeltaTime, 0);
                    if (Mathf.Abs(Mathf.DeltaAngle(toRotate.eulerAngles.y, a)) < angSpeed * Time.fixedDeltaTime)
                    {
                        isRotating = false;
                        isMoving = true;
                        toRotate.eulerAngles = new Vector3(toRotate.eulerAngles.x, a, toRotate.eulerAngles.z);
                    }

                    rb.MoveRotation(toRotate);
                }
                else
                {
                    isRotating = false;
                    isMoving = true;
                    transform.LookAt(target);
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + angleCorr, transform.eulerAngles.z);
                }
            }

            if (stopRadius > 0)
            {
                if (WorldManager.instance.GetDrone() != null && (WorldManager.instance.GetDrone().transform.position - transform.position).sqrMagnitude < stopRadiusSqr)
                {
                    // Flags are saved only while a phase is active, so staying inside the radius
                    // does not overwrite them with false.
                    if (isMoving || isRotating)
                    {
                        needRestoreMoving = isMoving;
                        needRestoreRotate = isRotating;

                        isMoving = false;
                        isRotating = false;
                    }
                    Debug.DrawLine(transform.position, WorldManager.instance.droneObject.transform.position, Color.green);
                }
                else
                {
                    // Resumes the saved phase once the drone leaves; the else-if chain restores at
                    // most one flag per step.
                    if (needRestoreMoving)
                    {
                        needRestoreMoving = false;
                        isMoving = true;
                    }
                    else if (needRestoreRotate)
                    {
                        needRestoreRotate = false;
                        isRotating = true;
                    }
                    else if (WorldManager.instance.droneObject != null)
                        Debug.DrawLine(transform.position, WorldManager.instance.droneObject.transform.position, Color.red);
                }
            }
        }
        else
        {
            isDisabled = true;
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the countdown runs in
            // seconds.
            disableTime -= Time.deltaTime;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (WorldManager.IsReady())
        {
            if (gameObject != null)
            {
                // A contact with a layer 8 object costs 50 health and reports a crash to
                // WorldManager at the first contact point.
                if (collision.gameObject.layer == 8)
                {
                    Hit(50);

                    var collisionPoint = collision.contacts[0];
                    WorldManager.instance.DroneCrashed(collisionPoint.point);
                }
            }
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (WorldManager.IsReady())
        {
            if (gameObject != null && gameObject.activeSelf)
            {
                if (collision.gameObject.layer == 9 || collision.gameObject.layer == 10)
                {
                    if (collision.gameObject.activeSelf)
                    {
                        // The projectile is deactivated before damage is applied, and the
                        // activeSelf check above means no other unit's trigger can count it again.
                        collision.gameObject.SetActive(false);
                        BulletController b = collision.GetComponent<BulletController>();
                        if (b != null)
                            Hit(b.damage, b.isExplosive);

                        RocketController r = collision.GetComponent<RocketController>();
                        if (r != null)
                            Hit(r.damage);
                    }
                }
            }
        }
    }

    public void Hit(float damage, bool isBigBullet = true, bool expl = true)
    {
        // Units that are already dead ignore further hits, so OnDied and Destroy run once even if
        // several hits arrive in the same step.
        if (health <= 0)
            return;
        // Health 2 hit for 50 drops to -48 and the unit dies; hit for 1, it survives and shows a
        // small effect by default.
        health -= damage;

        if (health <= 0)
        {
            if (expl)
                WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big, collider.gameObject.transform.position, Vector3.one);
            OnDied();
            Destroy(gameObject);
        }
        else
        {
            if (expl)
                if (isBigBullet)
                    WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Small, collider.gameObject.transform.position, Vector3.one);
                else
                    WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Shot, collider.gameObject.transform.position, Vector3.one);
        }
    }

    public void Disable(float time)
    {
        // Overwrites any remaining countdown rather than adding to it.
        disableTime = time;
    }

    private void OnDied()
    {
        WorldManager.instance.ObjectDied(this);
    }
}
