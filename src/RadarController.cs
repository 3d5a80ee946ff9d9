/*
 * Keeps two parallel lists, the tracked targets and their blips, filled by AddTarget. Each frame,
 * Update turns every target's offset from the drone into the drone's heading, scales radar range
 * to screen radius and pins far blips to the rim. Targets destroyed since the last frame lose
 * their blip.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A blip for each target, placed by its bearing and distance from the drone.
/// </summary>
public class RadarController : MonoBehaviour
{
    public RectTransform enemyBlip;
    public RectTransform friendBlip;
    [Tooltip("Дальность радара в unit")]
    public float range = 500f;
    [Tooltip("Радиус радара на экране")]
    public float radius = 100f;

    /// <summary>
    /// Index i of targets belongs with index i of blips, so every add and remove changes both lists
    /// together.
    /// </summary>
    List<Transform> targets = new List<Transform>();
    List<RectTransform> blips = new List<RectTransform>();

    public void AddTarget(Transform target, bool isEnemy = true, bool isCard = false, bool autotarget = false)
    {
        RectTransform blip = Instantiate(isEnemy ? enemyBlip : friendBlip, transform);
        blip.gameObject.SetActive(true);
        targets.Add(target);
        blips.Add(blip);
    }

    void Update()
    {
        if (WorldManager.instance.GetDrone() == null)
            return;
        Transform d = WorldManager.instance.droneObject.transform;
        // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
        for (int i = targets.Count - 1; i >= 0; i--)
        {
            if (targets[i] == null)
            {
                Destroy(blips[i].gameObject);
                targets.RemoveAt(i);
                blips.RemoveAt(i);
                continue;
            }
            // With range 500 and radius 100, a target 250 units straight ahead gives offset
            // (0,0,250) and blip (0,50); one 800 units ahead gives (0,160), pinned to (0,100).
            Vector3 offset = Quaternion.Euler(0f, -d.eulerAngles.y, 0f) * (targets[i].position - d.position);
            Vector2 p = new Vector2(offset.x, offset.z) / range * radius;
            blips[i].anchoredPosition = p.magnitude > radius ? p.normalized * radius : p;
        }
    }
}
