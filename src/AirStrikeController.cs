/*
 * Runs a one-shot air strike: Launch places the object at flight height beside the drone and aims
 * it at a ground point, and Update flies it there. A delayed MakeExplosionB then blasts that point
 * with distance-scaled damage and hides the object. Launch must run first, as it sets the step,
 * target and marker that Update reads.
 */
using UnityEngine;

public class AirStrikeController : MonoBehaviour
{
    public float height = 150;

    private Vector3 step;
    private bool isMoving;
    private Vector3 to;
    /// <summary>
    /// Ground-level aim point kept by Launch; the blast and the damage use it, while to holds the
    /// same point raised to height.
    /// </summary>
    private Vector3 toH;
    private bool isShoot;
    private GameObject marker;

    private float maxDamageAtRadius = 100;
    private float maxDamage = 600;

    void Update()
    {
        if (Time.timeScale == 0)
            return;

        if (isMoving)
        {
            transform.position += step;

            if (!isShoot)
            {
                // A squared distance below 100 means within 10 units. isShoot makes this run once,
                // CancelInvoke drops any blast still pending on this component, and the object
                // keeps flying until the blast fires 1 s later.
                if ((transform.position - to).sqrMagnitude < 100)
                {
                    isShoot = true;
                    CancelInvoke();
                    Invoke("MakeExplosionB", 1f);

                    marker.SetActive(false);
                }
            }
        }
    }

    public void Launch(Vector3 to, GameObject marker)
    {
        if (WorldManager.instance.GetDrone() != null)
        {
            toH = to;
            to = new Vector3(to.x, height, to.z);

            Vector3 drop = WorldManager.instance.GetDrone().GetPosition();
            drop = new Vector3(drop.x, height, drop.z);
            Vector3 fromTo = drop - to;

            // Start lies past the drone by height units on the target-to-drone line, shifted
            // sideways by that whole distance. For example, a target at (0,h,0), a drone at
            // (100,h,0) and height 150 give a start of (250,h,100).
            Vector3 start = fromTo.normalized * height + drop + Quaternion.Euler(0, -90, 0) * fromTo;
            start = new Vector3(start.x, height, start.z);

            transform.eulerAngles = new Vector3(0, Mathf.Atan2(to.x - start.x, to.z - start.z) * Mathf.Rad2Deg, 0);
            transform.position = start;

            // Moves 5 units per frame in the horizontal plane, so the flight stays at height.
            step = (to - start).normalized * 5f;
            step = new Vector3(step.x, 0, step.z);

            this.to = to;
            this.marker = marker;
            isMoving = true;

            gameObject.SetActive(true);
            isShoot = false;
        }
    }

    public void MakeExplosionB()
    {
        WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big, toH, Vector3.one * 5);

        VechicleController[] vechicles = WorldManager.instance.GetVechicles();
        for (int i = 0; i < vechicles.Length; i++)
        {
            if (vechicles[i] != null)
            {
                float dist = (vechicles[i].transform.position - toH).magnitude;
                // Damage falls linearly from 600 at the aim point to 0 at 100 units, so a vehicle
                // 25 units away takes 600*75/100 = 450.
                if (dist <= maxDamageAtRadius)
                    vechicles[i].Hit(maxDamage * (maxDamageAtRadius - dist) / maxDamageAtRadius, false, false);
            }
        }

        BuildingController[] buildings = WorldManager.instance.GetBuildings();
        for (int i = 0; i < buildings.Length; i++)
        {
            if (buildings[i] != null)
            {
                float dist = (buildings[i].transform.position - toH).magnitude;
                if (dist <= maxDamageAtRadius)
                    buildings[i].Hit(maxDamage * (maxDamageAtRadius - dist) / maxDamageAtRadius);
            }
        }

        gameObject.SetActive(false);

        isMoving = false;
    }
}
