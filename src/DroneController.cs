/*
 * Sums the distance flown from each physics step's displacement and answers the IDrone queries
 * from its own fields and Rigidbody. SetJoystick hands the HUD's stick and tilt to DronePhysics. A
 * trigger contact with a pickup adds money to the world's bonuses or heals, then refreshes the HUD
 * and destroys the pickup.
 */
using UnityEngine;

/// <summary>
/// The player's drone: health, weapons, the distance flown and the pickups it collects.
/// </summary>
[RequireComponent(typeof(DronePhysics))]
public class DroneController : IDrone
{
    public WeaponController weaponCtrl;
    [Tooltip("Здоровье")]
    public float health = 100f;
    public float maxHealth = 100f;

    float distance;
    Vector3 lastPosition;
    Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        // Seeds the last position so the first step adds no jump from the world origin.
        lastPosition = transform.position;
    }

    void FixedUpdate()
    {
        // Any change of position between steps counts, whatever moved the drone, measured as a
        // straight line per step.
        distance += (transform.position - lastPosition).magnitude;
        lastPosition = transform.position;
    }

    public override Vector3 GetPosition()
    {
        return transform.position;
    }

    public override float GetVelocity()
    {
        return rb.velocity.magnitude;
    }

    public override float GetDistance()
    {
        return distance;
    }

    public override Vector3 GetForward()
    {
        return transform.forward;
    }

    public override void SetJoystick(IFightUI ui)
    {
        DronePhysics physics = GetComponent<DronePhysics>();
        physics.joystick = ui.GetJoystick();
        physics.accel = ui.GetAccel();
    }

    public override WeaponController GetMachineGun()
    {
        return weaponCtrl;
    }

    public override float GetParam(DroneParam param)
    {
        // Any value other than Health gives maxHealth.
        return param == DroneParam.Health ? health : maxHealth;
    }

    void OnTriggerEnter(Collider other)
    {
        CollectableItem item = other.GetComponent<CollectableItem>();
        // A pickup touched before the world is ready is left in place and can be collected on a
        // later contact.
        if (item == null || !WorldManager.IsReady())
            return;
        // Healing adds HEALTHVALUE as a fraction of maxHealth and caps at maxHealth: were it 0.25,
        // health 90 of 100 would rise to 100, not 115.
        if (item.Type == CollectableItem.CollectableItemType.Money)
            WorldManager.instance.bonuses.Add((long)CollectableItem.MONEYVALUE);
        else
            health = Mathf.Min(maxHealth, health + CollectableItem.HEALTHVALUE * maxHealth);
        Debug.Log("pickup " + item.Type + ": health " + health + "/" + maxHealth + ", earned " + WorldManager.instance.bonuses.GetMoney());
        WorldManager.instance.fightUI.UpdateUI();
        Destroy(other.gameObject);
    }
}
