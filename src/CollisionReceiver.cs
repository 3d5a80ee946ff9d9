/*
 * Forwards Unity's collision and trigger enter and exit messages to public delegates, so another
 * component can handle this object's physics events. Each delegate starts as a debug log of the
 * other object's name and transform instance ID. Assigning a handler replaces that log. Setting a
 * delegate to null silences that event, because each message checks for null before invoking.
 */
using System;
using UnityEngine;

public class CollisionReceiver : MonoBehaviour 
{
    public Action<Collision> onCollisionEnter = (other) =>
    {
        Debug.LogFormat("OnCollisionEnter in Receiver The \"{0}{1}\" ", other.gameObject.name, other.transform.GetInstanceID());
    };

    public Action<Collision> onCollisionExit = (other) =>
    {
        Debug.LogFormat("OnCollisionExit in Receiver The \"{0}{1}\" ", other.gameObject.name, other.transform.GetInstanceID());
    };

    public Action<Collider> onTriggerEnter = (other) =>
    {
        Debug.LogFormat("OnTriggerEnter in Receiver The \"{0}{1}\" ", other.name, other.transform.GetInstanceID());
    };

    public Action<Collider> onTriggerExit = (other) =>
    {
        Debug.LogFormat("OnTriggerExit in Receiver The \"{0}{1}\" ", other.name, other.transform.GetInstanceID());
    };

	void OnCollisionEnter(Collision other)
	{
        if (onCollisionEnter != null)
        {
            onCollisionEnter(other);
        } 
	}

	void OnCollisionExit(Collision other)
	{
        if (onCollisionExit != null)
        {
            onCollisionExit(other);
        }
	}

	void OnTriggerEnter(Collider other)
	{
        if (onTriggerEnter != null)
        {
            onTriggerEnter(other);
        }
	}

	void OnTriggerExit(Collider other)
	{
        if (onTriggerExit != null)
        {
            onTriggerExit(other);
        }
	}
}
