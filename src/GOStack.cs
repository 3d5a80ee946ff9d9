using UnityEngine;

/// <summary>
/// A pool of copies of a prefab under a parent. An inactive copy is free; the user activates it.
/// </summary>
public class GOStack
{
	GameObject[] items;

	public GOStack(GameObject prefab, int count, GameObject parent)
	{
		items = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			items[i] = Object.Instantiate(prefab, parent.transform);
			items[i].SetActive(false);
		}
	}

	/// <summary>A free copy, or null when all are in use.</summary>
	public GameObject Get()
	{
		foreach (GameObject go in items)
			if (!go.activeSelf)
				return go;
		return null;
	}
}
