/*
 * Drives the Rigidbody directly each physics step: gravity is off, and rotation and velocity are
 * both rebuilt from accumulated yaw and pitch angles. Input is the autopilot's angle error when
 * the joystick has a target, else the stick plus the tilt less its calibrated rest. Each axis is
 * clamped to -1..1. SetMoving(false) holds the drone still.
 */
using UnityEngine;

/// <summary>
/// Flies the drone ahead while moving, steered by the joystick (or to its autopilot target) and
/// the device's tilt.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class DronePhysics : MonoBehaviour
{
    public CnControls.SimpleJoystick joystick;
    public CnControls.AccelerometerControl accel;
    [Tooltip("Скорость в unit/с")]
    public float speed = 40f;
    [Tooltip("Поворот в град/с при полном отклонении")]
    public float turnSpeed = 60f;
    public float pitchSpeed = 40f;
    public float maxPitch = 60f;
    [Tooltip("Отклонение в градусах, при котором автопилот поворачивает в полную силу")]
    public float autopilotAngle = 30f;

    bool isMoving = true;
    float yaw, pitch;
    Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
        yaw = transform.eulerAngles.y;
        // DeltaAngle turns the Euler x from 0..360 into -180..180, so a start nose-up at 350
        // becomes -10 and the pitch clamp works.
        pitch = Mathf.DeltaAngle(0f, transform.eulerAngles.x);
    }

    public void SetMoving(bool moving)
    {
        isMoving = moving;
    }

    void FixedUpdate()
    {
        if (!isMoving)
        {
            // Velocity is zeroed on every step while stopped; the rotation is left as it was.
            rb.velocity = Vector3.zero;
            return;
        }
        Vector2 input = Vector2.zero;
        if (joystick != null && joystick.HasTarget)
        {
            Vector3 d = joystick.Target - transform.position;
            float toYaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            // Negated because a positive Euler x points the nose down, so a target above gives a
            // negative pitch.
            float toPitch = -Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
            // The error is divided by autopilotAngle: with 30, a target 15° to the right gives x =
            // 0.5 and one 60° off gives 2, which the clamp cuts to a full turn. y is pitch minus
            // toPitch, positive for a target above, matching stick up.
            input = new Vector2(Mathf.DeltaAngle(yaw, toYaw), Mathf.DeltaAngle(toPitch, pitch)) / autopilotAngle;
        }
        else if (joystick != null && joystick.enabled)
        {
            input = joystick.Value;
            if (accel != null)
            {
                AccelCalibrate level = accel.GetComponent<AccelCalibrate>();
                // The tilt adds to the stick, less AccelCalibrate's zero taken as the device's
                // rest position.
                input += accel.Value - (level != null ? level.zero : Vector2.zero);
            }
        }
        // Clamped after summing, so stick and tilt together never exceed full deflection.
        input = new Vector2(Mathf.Clamp(input.x, -1f, 1f), Mathf.Clamp(input.y, -1f, 1f));
        yaw += input.x * turnSpeed * Time.fixedDeltaTime;
        // Stick up lifts the nose; a positive Euler x points it down.
        pitch = Mathf.Clamp(pitch - input.y * pitchSpeed * Time.fixedDeltaTime, -maxPitch, maxPitch);
        Quaternion rotation = Quaternion.Euler(pitch, yaw, 0f);
        // The velocity below is built from this same new rotation. With speed 40, a 60° dive gives
        // a factor of 1 + 0.866 / 2 ≈ 1.43, about 57 units/s. A full turn in level flight gives
        // 0.75, 30 units/s. The factor never drops below 1 - 0.5 - 0.25 = 0.25.
        rb.MoveRotation(rotation);
        // A dive speeds the drone up; a climb or a turn slows it.
        rb.velocity = rotation * Vector3.forward * speed * (1f + Mathf.Sin(pitch * Mathf.Deg2Rad) / 2f - Mathf.Abs(input.x) / 4f);
    }
}
