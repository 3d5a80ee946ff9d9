using UnityEngine;

public class Rotator : MonoBehaviour
{
	public float coeff = 1.0f;
	public bool up = true;

	// Update is called once per frame
	void Update () 
	{
		if(Time.timeScale == 0)
		{
			return ;
		}
		if(up)
		{
			// Turns by coeff degrees each frame, so the speed depends on the frame rate.
			transform.Rotate(Vector3.up * coeff);
		} else {
			transform.Rotate(Vector3.right * coeff);
		}
	}
}
