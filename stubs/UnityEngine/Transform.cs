// Stand-in for UnityEngine (the engine): Transform and RectTransform (hierarchy, local/world placement composed through parents, rect layout).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		internal Transform parentTf;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;

		internal Transform () {
		}

		public Vector3 localPosition {
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation {
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale {
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 localEulerAngles {
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return (object)parentTf == null ? localPos : parentTf.TransformPoint(localPos); }
			set { localPos = (object)parentTf == null ? value : parentTf.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (object)parentTf == null ? localRot : parentTf.rotation * localRot; }
			set { localRot = (object)parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Multiplies the parents' scales component by component and ignores rotation in this stub;
		/// Unity takes lossyScale from the world matrix, so results differ when a rotated child
		/// sits under a non-uniform scale.
		/// </summary>
		public Vector3 lossyScale {
			get { return (object)parentTf == null ? localScl : Vector3.Scale(parentTf.lossyScale, localScl); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent {
			get { return parentTf; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// An out-of-range index throws the list's ArgumentOutOfRangeException in this stub; Unity
		/// throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild (int index) {
			return children[index];
		}

		// Finds a child by name, or by a path of names separated by '/'.
		public Transform Find (string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) {
					if (c.owner.name == part) { next = c; break; }
				}
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		public void SetParent (Transform parent) {
			SetParent(parent, true);
		}

		// worldPositionStays keeps the world position, rotation and scale, as Unity does.
		public void SetParent (Transform parent, bool worldPositionStays) {
			if (Object.IsNull(parent)) parent = null;
			if ((object)parent == (object)parentTf) return;
			for (Transform p = parent; (object)p != null; p = p.parentTf) {
				if ((object)p == (object)this) return;
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			GameObject go = owner;
			bool was = Host.IsLive(go);
			bool inTemplate = Host.InTemplate(go);

			if ((object)parentTf != null) parentTf.children.Remove(this);
			else Host.RemoveRoot(go);
			parentTf = parent;
			if ((object)parent != null) {
				parent.children.Add(this);
				go.isTemplate = false;
			} else if (inTemplate) {
				go.isTemplate = true;
			} else {
				Host.AddRoot(go);
			}

			if (worldPositionStays) {
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = (object)parent == null ? Vector3.one : parent.lossyScale;
				localScl = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			Host.LiveChanged(go, was);
		}

		static float Div (float a, float b) {
			return b == 0f ? 0f : a / b;
		}

		public Vector3 TransformPoint (Vector3 p) {
			Vector3 local = localPos + localRot * Vector3.Scale(localScl, p);
			return (object)parentTf == null ? local : parentTf.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint (Vector3 p) {
			Vector3 local = (object)parentTf == null ? p : parentTf.InverseTransformPoint(p);
			local = Quaternion.Inverse(localRot) * (local - localPos);
			return new Vector3(Div(local.x, localScl.x), Div(local.y, localScl.y), Div(local.z, localScl.z));
		}

		public Vector3 TransformDirection (Vector3 direction) {
			return rotation * direction;
		}

		public void LookAt (Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
		}

		/// <summary>
		/// Iterates a copy of the child list, so reparenting children inside a foreach still visits
		/// each one here; Unity's enumerator walks the live children by index and can skip some.
		/// </summary>
		public IEnumerator GetEnumerator () {
			return new List<Transform>(children).GetEnumerator();
		}

		internal virtual void CopyFrom (Transform other) {
			localPos = other.localPos;
			localRot = other.localRot;
			localScl = other.localScl;
		}
	}

	// Layout follows Unity's model: anchors in the parent's rect, anchored position, size delta and pivot.
	public sealed class RectTransform : Transform {
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
		Vector2 sizeDeltaValue = new Vector2(100f, 100f);
		Vector2 pivotValue = new Vector2(0.5f, 0.5f);

		internal RectTransform () {
		}

		public Vector2 anchorMin { get { return anchorMinValue; } set { anchorMinValue = value; } }

		public Vector2 anchorMax { get { return anchorMaxValue; } set { anchorMaxValue = value; } }

		public Vector2 sizeDelta { get { return sizeDeltaValue; } set { sizeDeltaValue = value; } }

		public Vector2 pivot { get { return pivotValue; } set { pivotValue = value; } }

		Rect ParentRect () {
			RectTransform p = parentTf as RectTransform;
			return (object)p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
		}

		Vector2 AnchorReference () {
			Rect pr = ParentRect();
			float ax = anchorMinValue.x + (anchorMaxValue.x - anchorMinValue.x) * pivotValue.x;
			float ay = anchorMinValue.y + (anchorMaxValue.y - anchorMinValue.y) * pivotValue.y;
			return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
		}

		public Vector2 anchoredPosition {
			get {
				Vector2 r = AnchorReference();
				return new Vector2(localPos.x - r.x, localPos.y - r.y);
			}
			set {
				Vector2 r = AnchorReference();
				localPos = new Vector3(value.x + r.x, value.y + r.y, localPos.z);
			}
		}

		public Rect rect {
			get {
				Rect pr = ParentRect();
				float w = pr.width * (anchorMaxValue.x - anchorMinValue.x) + sizeDeltaValue.x;
				float h = pr.height * (anchorMaxValue.y - anchorMinValue.y) + sizeDeltaValue.y;
				return new Rect(-pivotValue.x * w, -pivotValue.y * h, w, h);
			}
		}

		public Vector2 offsetMin {
			get {
				Vector2 a = anchoredPosition;
				return new Vector2(a.x - sizeDeltaValue.x * pivotValue.x, a.y - sizeDeltaValue.y * pivotValue.y);
			}
			set {
				Vector2 cur = offsetMin;
				Vector2 d = new Vector2(value.x - cur.x, value.y - cur.y);
				sizeDeltaValue = new Vector2(sizeDeltaValue.x - d.x, sizeDeltaValue.y - d.y);
				Vector2 a = anchoredPosition;
				anchoredPosition = new Vector2(a.x + d.x * (1f - pivotValue.x), a.y + d.y * (1f - pivotValue.y));
			}
		}

		public Vector2 offsetMax {
			get {
				Vector2 a = anchoredPosition;
				return new Vector2(a.x + sizeDeltaValue.x * (1f - pivotValue.x), a.y + sizeDeltaValue.y * (1f - pivotValue.y));
			}
			set {
				Vector2 cur = offsetMax;
				Vector2 d = new Vector2(value.x - cur.x, value.y - cur.y);
				sizeDeltaValue = new Vector2(sizeDeltaValue.x + d.x, sizeDeltaValue.y + d.y);
				Vector2 a = anchoredPosition;
				anchoredPosition = new Vector2(a.x + d.x * pivotValue.x, a.y + d.y * pivotValue.y);
			}
		}

		public void SetInsetAndSizeFromParentEdge (Edge edge, float inset, float size) {
			bool vertical = edge == Edge.Top || edge == Edge.Bottom;
			bool far = edge == Edge.Top || edge == Edge.Right;
			float anchor = far ? 1f : 0f;
			Vector2 keep = anchoredPosition;
			if (vertical) {
				anchorMinValue = new Vector2(anchorMinValue.x, anchor);
				anchorMaxValue = new Vector2(anchorMaxValue.x, anchor);
				sizeDeltaValue = new Vector2(sizeDeltaValue.x, size);
				float y = far ? -inset - size * (1f - pivotValue.y) : inset + size * pivotValue.y;
				anchoredPosition = new Vector2(keep.x, y);
			} else {
				anchorMinValue = new Vector2(anchor, anchorMinValue.y);
				anchorMaxValue = new Vector2(anchor, anchorMaxValue.y);
				sizeDeltaValue = new Vector2(size, sizeDeltaValue.y);
				float x = far ? -inset - size * (1f - pivotValue.x) : inset + size * pivotValue.x;
				anchoredPosition = new Vector2(x, keep.y);
			}
		}

		internal override void CopyFrom (Transform other) {
			base.CopyFrom(other);
			RectTransform r = other as RectTransform;
			if ((object)r == null) return;
			anchorMinValue = r.anchorMinValue;
			anchorMaxValue = r.anchorMaxValue;
			sizeDeltaValue = r.sizeDeltaValue;
			pivotValue = r.pivotValue;
		}
	}
}
