/*
 * Moves the UVs of this object's quad mesh inward by fractional insets, once after the first frame
 * when AutoRun is set.
 */
using UnityEngine;
using System.Collections;

public class UIUVAdjust : MonoBehaviour 
{
	public tk2dSprite	sprite;
	public float top;
	public float bottom;
	public float left;
	public float right;
	public bool AutoRun;

	public void Start()
	{
		if (AutoRun)
		{
			StartCoroutine(_Setup());
		}
	}
	
	public void Setup()
	{	
		Vector2 uv1 = new Vector2();
		Vector2 uv2 = new Vector2();
		Vector2 uv3 = new Vector2();
		Vector2 uv4 = new Vector2();		
		
		
		
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		Mesh mesh = meshFilter.mesh;

		// Vertices 0 and 1 share the bottom edge, and 0 and 2 the left edge, so these differences
		// give the UV rect's size.
		float width = Mathf.Abs(mesh.uv[0].x - mesh.uv[1].x);
		float height = Mathf.Abs(mesh.uv[0].y - mesh.uv[2].y);		

		// Insets are fractions of that size: left 0.1 on width 0.5 moves both left corners right
		// by 0.05.
		uv1.x = mesh.uv[2].x + left * width;
		uv1.y = mesh.uv[2].y - top * height;

		uv2.x = mesh.uv[3].x - right * width;
		uv2.y = mesh.uv[3].y - top * height;

		uv3.x = mesh.uv[0].x + left * width;
		uv3.y = mesh.uv[0].y + bottom * height;

		uv4.x = mesh.uv[1].x - right * width;
		uv4.y = mesh.uv[1].y + bottom * height;

		Vector2[] uvs = new Vector2[] {uv3, uv4, uv1, uv2};
		mesh.uv = uvs;
	}
	
	IEnumerator _Setup()
	{
		yield return new WaitForEndOfFrame();
		Setup();
	}
	
	public void Reset()
	{
		if (sprite == null)
		{
			sprite = GetComponent<tk2dSprite>();
		}
	}
}
