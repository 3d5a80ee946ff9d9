/*
 * Tracks objects with IDestroyableEnemy that enter a trigger and picks the nearest live one each
 * physics step. While startFire is set, it ignites that target and deals 20 damage once per
 * AttackRate seconds. Particle emission follows startFire.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class FireWeapon : MonoBehaviour
{
    [SerializeField]
    private CollisionReceiver FireTrigger;
    [SerializeField]
    private ParticleSystem FireParticles;
    private float LastAttack;
    private float AttackRate = 1;

    public bool startFire = false;

    [SerializeField]
    private Transform target;

    public List<Transform> targetslist = new List<Transform>();

    bool inTarget = false;

    void Awake()
    {
        FireTrigger.onTriggerEnter =
            (coll) =>
            {
                inTarget = true;

                // Only objects carrying IDestroyableEnemy are tracked, and each transform is added
                // once.
                if (!targetslist.Contains(coll.transform) && coll.GetComponent<IDestroyableEnemy>() != null)
                {
                    targetslist.Add(coll.transform);
                }
            };
        FireTrigger.onTriggerExit =
            (coll) =>
            {
                inTarget = false;

                if (targetslist.Contains(coll.transform))
                {
                    targetslist.Remove(coll.transform);
                }
            };
    }

    void FixedUpdate()
    {
        // The map is keyed by distance, so two targets at exactly the same distance collapse to
        // the last one seen. Destroyed transforms are skipped.
        Dictionary<float, Transform> distances = new Dictionary<float, Transform>();
        foreach (Transform target in targetslist)
        {
            if (target)
            {
                float dist = Vector3.Distance(transform.position, target.position);
                distances[dist] = target;
            }
        }

        // With no live targets the key array is empty and Mathf.Min returns 0, which the empty map
        // does not contain, so target is cleared below.
        float minDist = Mathf.Min(distances.Keys.ToArray());

        if (distances.ContainsKey(minDist))
        {
            target = distances[minDist];
        }
        else
        {
            target = null;
        }

        if (startFire && target && target.GetComponent<IDestroyableEnemy>() != null)
        {
            // Fires once more than AttackRate seconds have passed; with a rate of 1, an attack at
            // time 3 needs LastAttack to be below 2.
            if (LastAttack < Time.time - AttackRate)
            {
                LastAttack = Time.time;
                AttackFire();
            }
        }
        else
        {
            // Resetting while idle means the first hit lands one full AttackRate after fire
            // starts.
            LastAttack = Time.time;
        }

        int bias = 0;
        for (int i = 0; i < targetslist.Count; i++)
        {
            if (targetslist[i + bias] == null)
            {
                targetslist.Remove(targetslist[i + bias]);
                bias--;
            }
        }

        FireParticles.emissionRate = startFire ? 50 : 0;
    }

    void AttackFire()
    {
        // Targets without a Fireable component take no damage from this weapon, even if they are
        // enemies.
        var fireable = target.GetComponent<Fireable>();
        if (fireable)
        {
            fireable.SetFire(transform.position);
            var enemy = target.GetComponent<IDestroyableEnemy>();
            if (enemy != null)
            {
                enemy.Hit(20, true);
            }
        }
    }
}
