/*
 * Activates the label and sizes it to its parent's collider, dividing the world-space bounds by
 * the parent's local scale.
 */
using UnityEngine;

public class TargetLabel : MonoBehaviour
{
    public void Init()
    {
        gameObject.SetActive(true);

        Collider col = transform.parent.GetComponent<Collider>();

        Vector3 parentScale = transform.parent.localScale;

        float x = col.bounds.size.x / parentScale.x / 2;
        float y = col.bounds.size.y / parentScale.y;

        transform.localScale = new Vector3(x, y, 1) * 1.5f;
    }
}
