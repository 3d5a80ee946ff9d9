// Stand-in for the on-screen controls package (not the real thing): values the host sets in place of touches and tilt.
using System;
using UnityEngine;

namespace CnControls
{
	/// <summary>The stick: Value is set by the host through Move; an autopilot target may be set.</summary>
	public class SimpleJoystick : MonoBehaviour
	{
		public Vector2 Value;
		Action onChanged;
		public bool HasTarget { get; private set; }
		public Vector3 Target { get; private set; }
		public void Move(Vector2 v) { Value = v; onChanged?.Invoke(); }
		public void SetOnChanged(Action handler) { onChanged = handler; }
		public void SetTarget(Vector3 p) { Target = p; HasTarget = true; }
		public void ResetTarget() { HasTarget = false; }
	}

	/// <summary>The tilt, set by the host.</summary>
	public class AccelerometerControl : MonoBehaviour
	{
		public Vector2 Value;
	}
}
