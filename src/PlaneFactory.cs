using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds flat meshes in code.
/// </summary>
public static class PlaneFactory
{
	/// <summary>
	/// A new object whose mesh takes the vertices (local positions) as a triangle strip: (0,1,2),
	/// (1,2,3), (2,3,4)... with the winding turned every other triangle so all face one way. The
	/// colour goes into the vertex colours, since the material is given afterwards.
	/// </summary>
	public static GameObject Create(List<Vector3> vertices, Color32 color)
	{
		GameObject go = new GameObject("Plane");
		MeshFilter filter = go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();

		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();

		List<int> triangles = new List<int>();
		for (int i = 0; i + 2 < vertices.Count; i++)
		{
			if (i % 2 == 0)
			{
				triangles.Add(i);
				triangles.Add(i + 1);
				triangles.Add(i + 2);
			}
			else
			{
				triangles.Add(i + 1);
				triangles.Add(i);
				triangles.Add(i + 2);
			}
		}
		mesh.triangles = triangles.ToArray();

		Color32[] colors = new Color32[vertices.Count];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = color;
		}
		mesh.colors32 = colors;

		filter.mesh = mesh;
		return go;
	}
}
