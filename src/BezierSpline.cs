using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chain of cubic Bezier curves in the object's local space. points[3k] are the anchors
/// (waypoints) and points[3k-1], points[3k+1] their handles, so curve k runs from points[3k] to
/// points[3k+3]. Lengths are measured by sampling and kept until CalCurveLength runs again.
/// With no curve (fewer than 4 points) the spline is one point, its own origin, facing its forward.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	public List<Vector3> points = new List<Vector3>();

	private const int samplesPerCurve = 100;

	[System.NonSerialized]
	private List<float> curveLengths;
	/// <summary>
	/// Arc length from the start of the spline to each sample; sample i of curve k is at
	/// index k * samplesPerCurve + i.
	/// </summary>
	[System.NonSerialized]
	private List<float> sampleLengths;
	[System.NonSerialized]
	private float totalCurveLength;

	private int CurveCount
	{
		get { return points.Count < 4 ? 0 : (points.Count - 1) / 3; }
	}

	public float TotalCurveLength
	{
		get
		{
			EnsureLength();
			return totalCurveLength;
		}
	}

	/// <summary>
	/// The live list of control points; changes to it change the curve (then call CalCurveLength).
	/// </summary>
	public List<Vector3> GetControlPoint()
	{
		return points;
	}

	/// <summary>
	/// World position of anchor wp, wp from 0 to CurveCount.
	/// </summary>
	public Vector3 GetPoint(int wp)
	{
		if (points.Count == 0)
			return transform.position;
		int i = Mathf.Clamp(wp * 3, 0, points.Count - 1);
		return transform.TransformPoint(points[i]);
	}

	/// <summary>
	/// World tangent at anchor wp, normalized.
	/// </summary>
	public Vector3 GetDirection(int wp)
	{
		int count = CurveCount;
		if (wp >= count)
			return GetDirection(count - 1, 1f);
		return GetDirection(wp, 0f);
	}

	/// <summary>
	/// World tangent of curve at parameter u in [0, 1], normalized.
	/// </summary>
	public Vector3 GetDirection(int curve, float u)
	{
		if (CurveCount == 0)
			return transform.forward;
		curve = Mathf.Clamp(curve, 0, CurveCount - 1);
		int i = curve * 3;
		Vector3 d = Derivative(points[i], points[i + 1], points[i + 2], points[i + 3], Mathf.Clamp01(u));
		if (d.sqrMagnitude < 1e-12f)
		{
			d = points[i + 3] - points[i];
		}
		return transform.TransformDirection(d).normalized;
	}

	/// <summary>
	/// The world point at the fraction t of the whole arc length, with the curve it lies on and
	/// its parameter on that curve.
	/// </summary>
	public Vector3 GetArcLenPoint(float t, out int curve, out float u)
	{
		EnsureLength();
		int count = CurveCount;
		float target = Mathf.Clamp01(t) * totalCurveLength;
		if (count == 0)
		{
			curve = 0;
			u = 0f;
			return GetPoint(0);
		}

		// Binary search for the first sample at or past the target length.
		int lo = 0;
		int hi = sampleLengths.Count - 1;
		while (lo < hi)
		{
			int mid = (lo + hi) / 2;
			if (sampleLengths[mid] < target)
				lo = mid + 1;
			else
				hi = mid;
		}

		float param;
		if (lo == 0)
		{
			param = 0f;
		}
		else
		{
			float l0 = sampleLengths[lo - 1];
			float l1 = sampleLengths[lo];
			float f = l1 > l0 ? (target - l0) / (l1 - l0) : 0f;
			param = (lo - 1 + f) / samplesPerCurve;
		}

		curve = Mathf.Min((int)param, count - 1);
		u = Mathf.Clamp01(param - curve);
		return transform.TransformPoint(Point(curve, u));
	}

	/// <summary>
	/// Each curve's share of the total length; accumRatio[k] is the share up to the end of curve k.
	/// </summary>
	public List<float> GetCurveLengthRatio(out List<float> accumRatio)
	{
		EnsureLength();
		List<float> ratio = new List<float>();
		accumRatio = new List<float>();
		float accum = 0f;
		for (int k = 0; k < curveLengths.Count; k++)
		{
			float r = totalCurveLength > 0f ? curveLengths[k] / totalCurveLength : 0f;
			accum += r;
			ratio.Add(r);
			accumRatio.Add(accum);
		}
		return ratio;
	}

	/// <summary>
	/// Measures every curve again, after the control points have changed.
	/// </summary>
	public void CalCurveLength()
	{
		int count = CurveCount;
		curveLengths = new List<float>(count);
		sampleLengths = new List<float>(count * samplesPerCurve + 1);
		totalCurveLength = 0f;
		sampleLengths.Add(0f);

		for (int k = 0; k < count; k++)
		{
			float length = 0f;
			Vector3 last = transform.TransformPoint(Point(k, 0f));
			for (int s = 1; s <= samplesPerCurve; s++)
			{
				Vector3 p = transform.TransformPoint(Point(k, (float)s / samplesPerCurve));
				length += Vector3.Distance(last, p);
				last = p;
				sampleLengths.Add(totalCurveLength + length);
			}
			curveLengths.Add(length);
			totalCurveLength += length;
		}
	}

	private void EnsureLength()
	{
		if (curveLengths == null || sampleLengths == null)
		{
			CalCurveLength();
		}
	}

	private Vector3 Point(int curve, float u)
	{
		int i = curve * 3;
		return Bezier(points[i], points[i + 1], points[i + 2], points[i + 3], u);
	}

	private static Vector3 Bezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float r = 1f - t;
		return r * r * r * p0 + 3f * r * r * t * p1 + 3f * r * t * t * p2 + t * t * t * p3;
	}

	private static Vector3 Derivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float r = 1f - t;
		return 3f * r * r * (p1 - p0) + 6f * r * t * (p2 - p1) + 3f * t * t * (p3 - p2);
	}
}
