// Stand-in for UnityEngine (the engine): GameObject, a named node holding components and a Transform; lifecycle runs through Host.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal Transform tf;
		internal bool selfActive = true;
		// A template is the root of an asset (a prefab): it is not in the scene and gets no messages.
		internal bool isTemplate;
		// A placeholder stands in for an asset that is not written: it hands out what the code asks for.
		internal bool placeholder;
		internal int placeholderDepth;
		string tagName = "Untagged";

		public GameObject () : this("New Game Object") {
		}

		public GameObject (string name) : this(name, false) {
		}

		// Adds the given components in order (RectTransform replaces the Transform).
		public GameObject (string name, params Type[] components) : this(name, false) {
			foreach (Type t in components) Host.AddComponent(this, t);
		}

		internal GameObject (string name, bool template) {
			this.name = name;
			isTemplate = template;
			tf = new Transform();
			tf.owner = this;
			components.Add(tf);
			if (!template) Host.AddRoot(this);
		}

		public Transform transform { get { return tf; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy {
			get {
				if (destroyed || !selfActive) return false;
				Transform p = tf.parentTf;
				return (object)p == null || p.owner.activeInHierarchy;
			}
		}

		public string tag {
			get { return tagName; }
			set { tagName = value ?? "Untagged"; }
		}

		public void SetActive (bool value) {
			if (destroyed || selfActive == value) return;
			bool was = Host.IsLive(this);
			selfActive = value;
			Host.LiveChanged(this, was);
		}

		public T AddComponent<T> () where T : Component {
			return (T)Host.AddComponent(this, typeof(T));
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (!c.destroyed && c is T) return (T)(object)c;
			}
			if (placeholder) {
				Component added = Host.AddForPlaceholder(this, typeof(T));
				if ((object)added != null) return (T)(object)added;
			}
			return default(T);
		}

		public T GetComponentInChildren<T> () {
			T found = FindInChildren<T>(this);
			if (found != null) return found;
			if (placeholder) {
				Component added = Host.AddForPlaceholder(this, typeof(T));
				if ((object)added != null) return (T)(object)added;
			}
			return default(T);
		}

		static T FindInChildren<T> (GameObject go) {
			if (!go.selfActive) return default(T);
			foreach (Component c in go.components) {
				if (!c.destroyed && c is T) return (T)(object)c;
			}
			foreach (Transform child in go.tf.children) {
				T found = FindInChildren<T>(child.owner);
				if (found != null) return found;
			}
			return default(T);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Host.LiveObjects()) {
				if (go.tagName == tag) found.Add(go);
			}
			return found.ToArray();
		}
	}
}
