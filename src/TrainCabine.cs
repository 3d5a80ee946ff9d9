/*
 * Writes speed and distance into two UI texts, rounded by the "0" format, so 12.6 shows as 13.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The front camera's cabin gauges.
/// </summary>
public class TrainCabine : MonoBehaviour
{
    public Text speed;
    public Text distance;

    public void SetSpeed(float value)
    {
        speed.text = value.ToString("0");
    }

    public void SetDistance(float value)
    {
        distance.text = value.ToString("0");
    }
}
