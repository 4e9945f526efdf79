using UnityEngine;

namespace Library
{
	public static class MathLib
	{
		/// <summary>
		/// Overlap of two rects whose x and y are their centres (as UIComponent.GetRect builds
		/// them).
		/// </summary>
		public static bool AABB(Rect a, Rect b)
		{
			return Mathf.Abs(a.x - b.x) * 2f < a.width + b.width
				&& Mathf.Abs(a.y - b.y) * 2f < a.height + b.height;
		}

		/// <summary>
		/// Signed angle in degrees from one vector to another about axis; with full360 it is
		/// mapped to [0, 360).
		/// </summary>
		public static float AngleBetween(Vector3 from, Vector3 to, Vector3 axis, bool full360)
		{
			float angle = Mathf.Atan2(Vector3.Dot(axis.normalized, Vector3.Cross(from, to)), Vector3.Dot(from, to)) * Mathf.Rad2Deg;
			if (full360 && angle < 0f)
			{
				angle += 360f;
			}
			return angle;
		}

		/// <summary>
		/// count evenly spaced ascending values over [0, 1]; 5 gives 0, .25, .5, .75, 1. Without
		/// the ends, the values lie strictly inside: 3 gives .25, .5, .75.
		/// </summary>
		public static float[] separateOneInto(int count, bool includeEnds)
		{
			if (count <= 0)
			{
				return new float[0];
			}
			float[] values = new float[count];
			for (int i = 0; i < count; i++)
			{
				if (includeEnds)
				{
					values[i] = count == 1 ? 0f : (float)i / (count - 1);
				}
				else
				{
					values[i] = (float)(i + 1) / (count + 1);
				}
			}
			return values;
		}

		public static float percentBetween(float v, float min, float max)
		{
			if (max == min)
			{
				return 0f;
			}
			return (v - min) / (max - min);
		}

		public static bool isSameDirection(Vector3 a, Vector3 b)
		{
			return Vector3.Dot(a, b) > 0f;
		}
	}
}
