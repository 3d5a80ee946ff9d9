using UnityEngine;

/// <summary>
/// The air-strike marker on the ground: shown when Appeal is fired, hidden by the passing plane.
/// </summary>
public class MarkerController : MonoBehaviour
{
}
