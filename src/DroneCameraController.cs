/*
 * Puts the camera in LateUpdate from the drone's current transform, in the mode held in current;
 * ToggleCam cycles the modes and SetMainCam goes back to Main. isTarget casts no physics ray: it
 * checks each entry of WorldManager.instance.targets by plain bounds geometry against the camera's
 * own forward axis, so it follows whichever mode is active. Nothing happens while drone is
 * unassigned.
 */
using UnityEngine;

/// <summary>
/// The fight camera: behind the drone, at its nose or under it looking down.
/// </summary>
[RequireComponent(typeof(Camera))]
public class DroneCameraController : MonoBehaviour
{
    public enum CamType
    {
        Main,
        Front,
        Bottom,
    }

    public Transform drone;
    [Tooltip("Положение основной камеры относительно дрона")]
    public Vector3 mainOffset = new Vector3(0f, 3f, -12f);
    public float frontOffset = 2f;
    public float bottomOffset = 2f;

    CamType current = CamType.Main;

    public Camera GetCamera()
    {
        return GetComponent<Camera>();
    }

    public CamType GetCurrentCam()
    {
        return current;
    }

    public void ToggleCam()
    {
        // Wraps by the enum's member count, so Bottom (2) + 1 gives 3 % 3 = 0, Main; a new CamType
        // member joins the cycle only while the values stay 0..n-1.
        current = (CamType)(((int)current + 1) % System.Enum.GetNames(typeof(CamType)).Length);
        Debug.Log("camera " + current);
    }

    public void SetMainCam()
    {
        current = CamType.Main;
    }

    /// <summary>
    /// The nearest live target whose bounds the camera's line of sight passes through, or null.
    /// </summary>
    public GameObject isTarget()
    {
        GameObject best = null;
        float bestDistance = float.MaxValue;
        foreach (GameObject t in WorldManager.instance.targets)
        {
            Collider c = t != null ? t.GetComponent<Collider>() : null;
            if (c == null)
                continue;
            Bounds b = c.bounds;
            // d is how far ahead the target's centre lies along the view axis, and p is the point
            // of the sight line at that depth; the target counts when its bounds come within 0.1
            // units of p (0.01 squared). Example: camera at the origin facing +z, centre (0.5, 0,
            // 10) with extents 1 gives d = 10, p = (0, 0, 10), inside the box, so a hit. The line
            // is tested only at that one depth.
            float d = Vector3.Dot(b.center - transform.position, transform.forward);
            Vector3 p = transform.position + transform.forward * d;
            if (d > 0f && d < bestDistance && (b.ClosestPoint(p) - p).sqrMagnitude < 0.01f)
            {
                best = t;
                bestDistance = d;
            }
        }
        return best;
    }

    /// <summary>
    /// Runs after the frame's physics and Update, so the camera uses the drone's latest pose.
    /// </summary>
    void LateUpdate()
    {
        if (drone == null)
            return;
        switch (current)
        {
            case CamType.Main:
                // The offset is turned by the drone's rotation: the default (0, 3, -12) stays 3
                // above and 12 behind in the drone's own frame as it banks or dives.
                transform.position = drone.position + drone.rotation * mainOffset;
                transform.rotation = drone.rotation;
                break;
            case CamType.Front:
                transform.position = drone.position + drone.forward * frontOffset;
                transform.rotation = drone.rotation;
                break;
            case CamType.Bottom:
                // Uses world up rather than the drone's, and pitch 90 looks straight down, keeping
                // only the drone's heading.
                transform.position = drone.position - Vector3.up * bottomOffset;
                transform.rotation = Quaternion.Euler(90f, drone.eulerAngles.y, 0f);
                break;
        }
    }
}
