using UnityEngine;

/// <summary>
/// Shows where a ScrollView is: the thumb slides along the bar from the head (t = 0) to the tail
/// (t = 1), left to right when horizontal, top to bottom when vertical.
/// </summary>
public class ScrollBar : MonoBehaviour
{
	public tk2dSlicedSprite thumb;
	/// <summary>
	/// Length of the bar; 0 takes the length of the view it belongs to.
	/// </summary>
	public float length;
	private const float minThumbLength = 20f;

	private float thumbLength;

	/// <summary>
	/// Sizes the thumb to the visible share of the content.
	/// </summary>
	public void Setup(ScrollView v)
	{
		bool vertical = v.direction == DirectionAxis.Vertical;
		float viewLength = vertical ? v.scrollViewHeight : v.scrollViewWidth;
		float contentLength = vertical ? v.containerHeight : v.containerWidth;
		if (length <= 0f)
		{
			length = viewLength;
		}

		float share = contentLength > 0f ? Mathf.Clamp01(viewLength / contentLength) : 1f;
		thumbLength = Mathf.Min(length, Mathf.Max(minThumbLength, length * share));

		Vector2 d = thumb.dimensions;
		if (vertical)
			d.y = thumbLength;
		else
			d.x = thumbLength;
		thumb.dimensions = d;
	}

	public void UpdatePosition(float t, DirectionAxis dir)
	{
		t = Mathf.Clamp01(t);
		float travel = (length - thumbLength) * 0.5f;
		if (dir == DirectionAxis.Vertical)
		{
			thumb.transform.SetLocalY(Mathf.Lerp(travel, -travel, t));
		}
		else
		{
			thumb.transform.SetLocalX(Mathf.Lerp(-travel, travel, t));
		}
	}
}
