/*
 * Maps value 0..1 between start and end: end becomes the span end − start, so value 0 gives start
 * and 1 gives end.
 */
using UnityEngine;

/// <summary>
/// Easing curves from start to end; value runs from 0 to 1.
/// </summary>
public static class Easing
{
	public static float EaseInSine(float start, float end, float value)
	{
		end -= start;
		return -end * Mathf.Cos(value * (Mathf.PI * 0.5f)) + end + start;
	}

	public static float EaseOutSine(float start, float end, float value)
	{
		end -= start;
		return end * Mathf.Sin(value * (Mathf.PI * 0.5f)) + start;
	}

	public static float EaseInBack(float start, float end, float value)
	{
		end -= start;
		// s sets the overshoot: the result first moves back past start, then runs to end.
		float s = 1.70158f;
		return end * value * value * ((s + 1) * value - s) + start;
	}

	public static float EaseOutBack(float start, float end, float value)
	{
		float s = 1.70158f;
		end -= start;
		// Shifting value by one mirrors EaseInBack: the result runs past end, then settles on it.
		value = value - 1;
		return end * (value * value * ((s + 1) * value + s) + 1) + start;
	}
}
