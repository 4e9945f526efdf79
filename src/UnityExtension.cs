using UnityEngine;

/// <summary>
/// Shorthands on Unity types: one axis of a local position or rotation, the renderer of an
/// object, and resetting a transform.
/// </summary>
public static class UnityExtension
{
	public static void SetLocalX(this Transform t, float x)
	{
		Vector3 p = t.localPosition;
		p.x = x;
		t.localPosition = p;
	}

	public static void SetLocalY(this Transform t, float y)
	{
		Vector3 p = t.localPosition;
		p.y = y;
		t.localPosition = p;
	}

	public static void SetLocalZ(this Transform t, float z)
	{
		Vector3 p = t.localPosition;
		p.z = z;
		t.localPosition = p;
	}

	public static void SetLocalEulerAngleY(this Transform t, float y)
	{
		Vector3 e = t.localEulerAngles;
		e.y = y;
		t.localEulerAngles = e;
	}

	public static void SetLocalEulerAngleZ(this Transform t, float z)
	{
		Vector3 e = t.localEulerAngles;
		e.z = z;
		t.localEulerAngles = e;
	}

	public static Renderer GetRenderer(this GameObject go)
	{
		return go.GetComponent<Renderer>();
	}

	public static Renderer GetRenderer(this Component c)
	{
		return c.GetComponent<Renderer>();
	}

	/// <summary>
	/// Zero local position, identity rotation and unit scale, e.g. after mounting a camera.
	/// </summary>
	public static void initializeTransform(this GameObject go)
	{
		Common.InitGameObject(go);
	}
}
