using UnityEngine;

/// <summary>
/// Sits on the tilt control: the tilt at calibration is taken as level.
/// </summary>
[RequireComponent(typeof(CnControls.AccelerometerControl))]
public class AccelCalibrate : MonoBehaviour
{
    /// <summary>The tilt read as level.</summary>
    public Vector2 zero;

    public void Calibrate()
    {
        zero = GetComponent<CnControls.AccelerometerControl>().Value;
    }
}
