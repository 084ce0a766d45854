// The game's easing curves, Robert Penner's signature: time, begin, change, duration.
using UnityEngine;

/// <summary>
/// t is the time elapsed and d the duration; the curves give b at t = 0 and b + c at t = d.
/// </summary>
public delegate float EasingCallback(float t, float b, float c, float d);

public static class Easing
{
	public static class Linear
	{
		public static float easeNone(float t, float b, float c, float d)
		{
			return c * t / d + b;
		}
	}

	public static class Sine
	{
		public static float easeIn(float t, float b, float c, float d)
		{
			return -c * Mathf.Cos(t / d * Mathf.PI / 2) + c + b;
		}

		public static float easeOut(float t, float b, float c, float d)
		{
			return c * Mathf.Sin(t / d * Mathf.PI / 2) + b;
		}

		public static float easeInOut(float t, float b, float c, float d)
		{
			// Halfway, cos(π/2) = 0, so the result is b + c/2.
			return -c / 2 * (Mathf.Cos(Mathf.PI * t / d) - 1) + b;
		}
	}
}
