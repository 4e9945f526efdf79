// Stand-in for 2D Toolkit (tk2dSpriteDefinition): the current sprite's name, with a unit-sized quad (texel size 1, untrimmed size 1x1).
using UnityEngine;

public class tk2dSpriteDefinition {

	public string name;
	public Vector2 texelSize = new Vector2(1, 1);
	// [0] centre, [1] size
	public Vector3[] untrimmedBoundsData = new Vector3[] { new Vector3(0.5f, 0.5f, 0), new Vector3(1, 1, 0) };

	public tk2dSpriteDefinition(string name) {
		this.name = name;
	}
}
