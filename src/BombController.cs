/*
 * Drops a bomb from a given point along the drone's facing. On its first collision with anything
 * outside layer 8, it explodes at the first contact point, damages vehicles and buildings within
 * 40 units with linear falloff, and hides itself.
 */
using UnityEngine;

public class BombController : MonoBehaviour
{
    private float maxDamageAtRadius = 40;
    private float damage = 100;

    public void Launch(Vector3 from)
    {
        Dordevel.SoundManager.Play("bomb", false, true);

        transform.position = from;
        transform.forward = WorldManager.instance.GetDrone().transform.forward;
        gameObject.SetActive(true);

        // The initial velocity is the drone's forward as a unit vector, 1 unit per second, and
        // spin is cleared so a reused bomb does not keep its old rotation.
        GetComponent<Rigidbody>().velocity = WorldManager.instance.GetDrone().transform.forward.normalized;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer != 8)
        {
            Dordevel.SoundManager.Play("bomb", false, true);

            foreach (var collisionPoint in collision.contacts)
            {
                WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big, collisionPoint.point, Vector3.one * 2);

                VechicleController[] vechicles = WorldManager.instance.GetVechicles();
                for (int i = 0; i < vechicles.Length; i++)
                {
                    if (vechicles[i] != null)
                    {
                        // Distance is measured from the bomb's position, not from the contact
                        // point. 100 damage falls to 0 at 40 units, so a vehicle 10 units away
                        // takes 100*30/40 = 75.
                        float dist = (vechicles[i].transform.position - transform.position).magnitude;
                        if (dist <= maxDamageAtRadius)
                            vechicles[i].Hit(damage * (maxDamageAtRadius - dist) / maxDamageAtRadius, false, false);
                    }
                }

                BuildingController[] buildings = WorldManager.instance.GetBuildings();
                for (int i = 0; i < buildings.Length; i++)
                {
                    if (buildings[i] != null)
                    {
                        float dist = (buildings[i].transform.position - transform.position).magnitude;
                        if (dist <= maxDamageAtRadius)
                            buildings[i].Hit(damage * (maxDamageAtRadius - dist) / maxDamageAtRadius);
                    }
                }

                gameObject.SetActive(false);

                break;
            }
        }
    }

    
}
