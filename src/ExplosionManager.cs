/*
 * Builds one GOStack per effects entry, indexed by the Explosion value, so effects must follow the
 * Big, Small, Shot order. Make activates a free copy and stores its hide time in a parallel list.
 * Update deactivates it when due, which frees it in its pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows pooled explosion effects for a moment, each with its sound.
/// </summary>
public class ExplosionManager : MonoBehaviour
{
    public enum Explosion
    {
        Big,
        Small,
        Shot,
    }

    [Tooltip("Эффект для каждого вида взрыва")]
    public GameObject[] effects;
    public int poolSize = 10;
    [Tooltip("Сколько секунд виден эффект")]
    public float lifeTime = 1f;

    GOStack[] pools;
    List<GameObject> shown = new List<GameObject>();
    List<float> hideAt = new List<float>();

    void Awake()
    {
        pools = new GOStack[effects.Length];
        for (int i = 0; i < effects.Length; i++)
            pools[i] = new GOStack(effects[i], poolSize, gameObject);
    }

    public void Make(Explosion type, Vector3 point, Vector3 scale)
    {
        Debug.Log("explosion " + type);
        // The sound plays as a one-shot even when no copy is free; its name is the lower-cased
        // member, as "explosion_big".
        Dordevel.SoundManager.Play("explosion_" + type.ToString().ToLower(), false, true);
        GameObject go = pools[(int)type].Get();
        // The pool is used up, so this explosion shows no effect.
        if (go == null)
            return;
        go.transform.position = point;
        go.transform.localScale = scale;
        go.SetActive(true);
        shown.Add(go);
        // Time.time is scaled time, so lifeTime is counted in game time.
        hideAt.Add(Time.time + lifeTime);
    }

    void Update()
    {
        // Walks backwards so RemoveAt skips no entry; shown and hideAt are removed together to
        // stay in step. An entry whose object was destroyed is dropped.
        for (int i = shown.Count - 1; i >= 0; i--)
            if (shown[i] == null || Time.time >= hideAt[i])
            {
                if (shown[i] != null)
                    shown[i].SetActive(false);
                shown.RemoveAt(i);
                hideAt.RemoveAt(i);
            }
    }
}
