// Stand-in for UnityEngine (the engine): Renderer, MeshRenderer and LineRenderer; they keep what is set and draw nothing.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine {

	public class Renderer : Component {
		Material[] m_Materials = new Material[0];
		bool[] m_Owned = new bool[0];

		public bool enabled = true;
		public int sortingOrder;
		public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
		public bool receiveShadows = true;
		public bool useLightProbes;
		public ReflectionProbeUsage reflectionProbeUsage = ReflectionProbeUsage.BlendProbes;

		// Unity's "seen by a camera": here every enabled renderer counts as seen.
		public bool isVisible { get { return enabled; } }

		public Material sharedMaterial {
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { SetSlot(0, value, false); }
		}

		public Material[] sharedMaterials {
			get { return (Material[])m_Materials.Clone(); }
			set { SetAll(value, false); }
		}

		// The renderer's own copy of its first material: made from the shared one on first access.
		public Material material {
			get { return Own(0); }
			set { SetSlot(0, value, false); }
		}

		public Material[] materials {
			get {
				if (m_Materials.Length == 0) Own(0);
				for (int i = 0; i < m_Materials.Length; i++) Own(i);
				return (Material[])m_Materials.Clone();
			}
			set { SetAll(value, false); }
		}

		Material Own (int i) {
			if (i >= m_Materials.Length) SetSlot(i, null, false);
			if (!m_Owned[i] || m_Materials[i] == null) {
				Material m = m_Materials[i] != null ? new Material(m_Materials[i]) : new Material();
				m.name = (m_Materials[i] != null ? m_Materials[i].name : "Default-Material") + " (Instance)";
				m_Materials[i] = m;
				m_Owned[i] = true;
			}
			return m_Materials[i];
		}

		void SetSlot (int i, Material m, bool owned) {
			if (i >= m_Materials.Length) {
				System.Array.Resize(ref m_Materials, i + 1);
				System.Array.Resize(ref m_Owned, i + 1);
			}
			m_Materials[i] = m;
			m_Owned[i] = owned;
		}

		void SetAll (Material[] value, bool owned) {
			m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
			m_Owned = new bool[m_Materials.Length];
		}
	}

	public class MeshRenderer : Renderer {
	}

	public sealed class LineRenderer : Renderer {
		List<Vector3> m_Positions = new List<Vector3>();

		public void SetVertexCount (int count) {
			if (count < 0) count = 0;
			while (m_Positions.Count < count) m_Positions.Add(Vector3.zero);
			if (m_Positions.Count > count) m_Positions.RemoveRange(count, m_Positions.Count - count);
		}

		public void SetPosition (int index, Vector3 position) {
			if (index < 0 || index >= m_Positions.Count) {
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			m_Positions[index] = position;
		}
	}
}
