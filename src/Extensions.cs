using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers the scripts share.
/// </summary>
public static class Extensions
{
	public static T GetOrAddComponent<T>(this Component component) where T : Component
	{
		T found = component.GetComponent<T>();
		return found != null ? found : component.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// The first child at any depth named name, inactive ones too; null if none.
	/// </summary>
	public static GameObject getChildGameObject(this GameObject parent, string name)
	{
		foreach (Transform t in parent.GetComponentsInChildren<Transform>(true))
			if (t.gameObject.name == name)
				return t.gameObject;
		return null;
	}

	public static void DestroyChildren(this Transform parent)
	{
		var children = new List<GameObject>();
		foreach (Transform child in parent)
			children.Add(child.gameObject);
		foreach (GameObject child in children)
			Object.Destroy(child);
	}

	public static string s(this string key)
	{
		return Localizator.s(key);
	}
}
