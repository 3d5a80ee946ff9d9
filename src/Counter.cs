using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a number on its Text; setting number counts the shown value to it over about a second.
/// </summary>
public class Counter : MonoBehaviour
{
	public delegate string Formatter(long value);

	const float COUNT_TIME = 1f;

	Formatter formatter = v => v.ToString();
	double shown;
	long target;
	double speed;

	public long number
	{
		get { return target; }
		set
		{
			target = value;
			speed = System.Math.Abs(target - shown) / COUNT_TIME;
		}
	}

	public void SetFormatter(Formatter formatter)
	{
		this.formatter = formatter;
		Refresh();
	}

	public void ForceSetNumber(long n)
	{
		target = n;
		shown = n;
		Refresh();
	}

	/// <summary>
	/// Counts on unscaled time, so it also runs while a fight is paused.
	/// </summary>
	void Update()
	{
		if (shown == target)
			return;
		double step = speed * Time.unscaledDeltaTime;
		shown = System.Math.Abs(target - shown) <= step ? target : shown + System.Math.Sign(target - shown) * step;
		Refresh();
	}

	void Refresh()
	{
		GetComponent<Text>().text = formatter((long)System.Math.Round(shown));
	}
}
