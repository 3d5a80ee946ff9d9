/*
 * Invokes callbackOnEnter with each layer-11 object entering this trigger, the layer
 * BuildingController assigns to itself.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BoxCollider))]
public class MissionAreaCollider : MonoBehaviour 
{
	public Action<GameObject> callbackOnEnter;

	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.layer == 11 && callbackOnEnter != null)
		{
			callbackOnEnter(other.gameObject);
		}
	}
}
