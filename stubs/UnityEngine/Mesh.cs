// Stand-in for UnityEngine (the engine): Mesh (vertex arrays kept as set; arrays are handed out as copies) and MeshFilter.
namespace UnityEngine {

	public sealed class Mesh : Object {
		Vector3[] m_Vertices = new Vector3[0];
		int[] m_Triangles = new int[0];
		Vector2[] m_UV = new Vector2[0];
		Color[] m_Colors = new Color[0];

		public Mesh () {
			name = "";
		}

		internal Mesh (Mesh source) {
			name = source.name;
			m_Vertices = (Vector3[])source.m_Vertices.Clone();
			m_Triangles = (int[])source.m_Triangles.Clone();
			m_UV = (Vector2[])source.m_UV.Clone();
			m_Colors = (Color[])source.m_Colors.Clone();
		}

		public Vector3[] vertices {
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public int vertexCount { get { return m_Vertices.Length; } }

		public int[] triangles {
			get { return (int[])m_Triangles.Clone(); }
			// This stub stores any array, whereas Unity rejects a triangle array whose length is
			// not a multiple of three or whose indices go past vertexCount.
			set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
		}

		public Vector2[] uv {
			get { return (Vector2[])m_UV.Clone(); }
			set { m_UV = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public Color[] colors {
			get { return (Color[])m_Colors.Clone(); }
			set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); }
		}

		public Color32[] colors32 {
			get {
				Color32[] c = new Color32[m_Colors.Length];
				for (int i = 0; i < c.Length; i++) c[i] = m_Colors[i];
				return c;
			}
			set {
				m_Colors = new Color[value == null ? 0 : value.Length];
				for (int i = 0; i < m_Colors.Length; i++) m_Colors[i] = value[i];
			}
		}

		public void Clear () {
			m_Vertices = new Vector3[0];
			m_Triangles = new int[0];
			m_UV = new Vector2[0];
			m_Colors = new Color[0];
		}

		/// <summary>
		/// These bodies are empty, while Unity computes normals and bounds from the vertices and
		/// triangles.
		/// </summary>
		public void RecalculateNormals () {
		}

		public void RecalculateBounds () {
		}
	}

	public sealed class MeshFilter : Component {
		Mesh m_Shared;
		bool m_Owned;

		public Mesh sharedMesh {
			get { return m_Shared; }
			set { m_Shared = value; m_Owned = false; }
		}

		// The filter's own copy of its mesh: made from the shared one (or empty) on first access.
		public Mesh mesh {
			get {
				if (!m_Owned || m_Shared == null) {
					Mesh m = m_Shared != null ? new Mesh(m_Shared) : new Mesh();
					if (m_Shared != null) m.name = m_Shared.name + " Instance";
					m_Shared = m;
					m_Owned = true;
				}
				return m_Shared;
			}
			set { m_Shared = value; m_Owned = false; }
		}
	}
}
