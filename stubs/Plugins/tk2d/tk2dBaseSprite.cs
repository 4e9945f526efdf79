// Stand-in for 2D Toolkit (tk2dBaseSprite): a sprite that keeps its sprite name, collection, colour, scale and flip and gives them back; it draws nothing.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour {

	public enum Anchor {
		LowerLeft,
		LowerCenter,
		LowerRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		UpperLeft,
		UpperCenter,
		UpperRight
	}

	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = new Vector3(1, 1, 1);
	[SerializeField] string _spriteName = "";
	// not serialized, so the engine stand-in leaves it unset on placeholders (it fills unset serialized Component fields)
	tk2dSpriteCollectionData _collection;

	public Color color {
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale {
		get { return _scale; }
		set { _scale = value; }
	}

	// Flipping mirrors the scale on x, as the plug-in does.
	public bool FlipX {
		get { return _scale.x < 0; }
		set { _scale = new Vector3(Mathf.Abs(_scale.x) * (value ? -1 : 1), _scale.y, _scale.z); }
	}

	public tk2dSpriteCollectionData Collection {
		get { return _collection; }
	}

	public tk2dSpriteDefinition CurrentSprite {
		get { return new tk2dSpriteDefinition(_spriteName); }
	}

	public bool SetSprite(string spriteName) {
		_spriteName = spriteName;
		return true;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName) {
		_collection = newCollection;
		return SetSprite(spriteName);
	}

	// Rebuilds the quad's UVs (vertices 0, 1 at the bottom; 2, 3 at the top) on the object's MeshFilter, if it has one.
	public void ForceBuild() {
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null || meshFilter.mesh == null) {
			return;
		}
		meshFilter.mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
	}
}
