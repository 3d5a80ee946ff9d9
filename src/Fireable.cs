/*
 * Spawns a fire particle effect as a child of this object at whichever child of FirePoints is
 * nearest the requested position. It destroys the effect after twice the prefab's duration.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Fireable : MonoBehaviour {
    [SerializeField]
    private ParticleSystem FirePrefab;

    [SerializeField]
    private Transform FirePoints;

    public void SetFire(Vector3 FirePosition) {
        FirePosition = calculateNearPosition(FirePosition);

        var fire = Instantiate(FirePrefab, FirePosition, Quaternion.identity, this.transform);
        Destroy(fire.gameObject, FirePrefab.main.duration * 2);
    }

    /// <summary>
    /// Получает ближнюю координату для будущего огня
    /// </summary>
    private Vector3 calculateNearPosition(Vector3 FirePosition) {
        // The map is keyed by distance, so two points at exactly the same distance overwrite each
        // other and the later one wins. With no child points the map stays empty, and the lookup
        // below throws.
        Dictionary<float, Transform> distanceVectors = new Dictionary<float, Transform>();
        foreach (Transform tr in this.FirePoints) {
            var dist = Vector3.Distance(tr.position, FirePosition);
            distanceVectors[dist] = tr;
        }
        var min = Mathf.Min(distanceVectors.Keys.ToArray());

        FirePosition = distanceVectors[min].position;

        return FirePosition;
    }
}
