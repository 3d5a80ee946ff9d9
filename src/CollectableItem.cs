/*
 * Marks an object as a money or health pickup with fixed amounts.
 */
using UnityEngine;

public class CollectableItem : MonoBehaviour
{
	public const float HEALTHVALUE = 0.5f;
	public const float MONEYVALUE = 250.0f;

	public CollectableItemType Type = CollectableItemType.Money;

	public enum CollectableItemType
	{
		Money,
		Health,
	}
}
