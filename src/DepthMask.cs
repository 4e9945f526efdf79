using UnityEngine;

/// <summary>
/// A quad of size, centred on the object, that writes depth only and so hides what lies behind
/// it (clipping for scroll content). Build makes the mesh again after size changes.
/// </summary>
public class DepthMask : MonoBehaviour
{
	public Vector2 size;

	public void Build()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}
		if (GetComponent<MeshRenderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}

		float w = size.x * 0.5f;
		float h = size.y * 0.5f;
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] {
			new Vector3(-w, -h, 0f),
			new Vector3(-w, h, 0f),
			new Vector3(w, h, 0f),
			new Vector3(w, -h, 0f),
		};
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		filter.mesh = mesh;
	}
}
