using UnityEngine;

/// <summary>
/// The drone's values the HUD reads.
/// </summary>
public enum DroneParam
{
    Health,
    MaxHealth,
}

/// <summary>
/// The player's drone as the fight sees it.
/// </summary>
public abstract class IDrone : MonoBehaviour
{
    public abstract Vector3 GetPosition();
    /// <summary>Speed in units per second.</summary>
    public abstract float GetVelocity();
    /// <summary>Distance flown since the fight began.</summary>
    public abstract float GetDistance();
    public abstract Vector3 GetForward();
    /// <summary>Hands the HUD's joystick and tilt to the drone's controls.</summary>
    public abstract void SetJoystick(IFightUI ui);
    public abstract WeaponController GetMachineGun();
    public abstract float GetParam(DroneParam param);
}
