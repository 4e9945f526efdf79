// Stand-in for UnityEngine (the engine): Object, the base of every engine object (name, Destroy, Instantiate, == null after Destroy).
namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		internal bool dontDestroyOnLoad;
		string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// Destruction is deferred to the end of the frame, as in Unity.
		public static void Destroy (Object obj) {
			Host.Destroy(obj);
		}

		public static void DestroyObject (Object obj) {
			Destroy(obj);
		}

		public static void DontDestroyOnLoad (Object target) {
			if ((object)target == null) return;
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).owner;
			if ((object)go == null) return;
			Transform t = go.tf;
			while ((object)t.parentTf != null) t = t.parentTf;
			t.owner.dontDestroyOnLoad = true;
		}

		// Clones a GameObject tree (components and serialized field values) or copies another asset.
		public static T Instantiate<T> (T original) where T : Object {
			return (T)Host.Clone(original);
		}

		internal Object ShallowCopy () {
			return (Object)MemberwiseClone();
		}

		internal static bool IsNull (Object o) {
			return (object)o == null || o.destroyed;
		}

		public static bool operator == (Object x, Object y) {
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator != (Object x, Object y) {
			return !(x == y);
		}

		public static implicit operator bool (Object x) {
			return !IsNull(x);
		}

		public override bool Equals (object other) {
			Object o = other as Object;
			if ((object)o == null && other != null) return false;
			return this == o;
		}

		public override int GetHashCode () {
			return base.GetHashCode();
		}

		public override string ToString () {
			return name + " (" + GetType().FullName + ")";
		}
	}
}
