// Stand-in for UnityEngine (the engine): Component, a part attached to a GameObject.
namespace UnityEngine {

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return (object)owner == null ? null : owner.tf; } }

		// A component's name is its GameObject's name.
		public override string name {
			get { return (object)owner == null ? base.name : owner.name; }
			set { if ((object)owner == null) base.name = value; else owner.name = value; }
		}

		public T GetComponent<T> () {
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T> () {
			return owner.GetComponentInChildren<T>();
		}
	}
}
