// Stand-in for UnityEngine (the engine): Physics (a touch ray hits the colliders of the object the host's touch aims at; no other physics), Collider, BoxCollider, RaycastHit.
namespace UnityEngine {

	public struct RaycastHit {
		internal Transform m_Transform;
		internal Vector3 m_Point;
		internal Collider m_Collider;
		internal float m_Distance;

		public Transform transform { get { return m_Transform; } }

		public Vector3 point { get { return m_Point; } }
	}

	public sealed class Physics {
		// The touchscreen has no geometry to cast into: the host answers the object it aims at.
		public static RaycastHit[] RaycastAll (Ray ray) {
			return Host.AimHits(ray);
		}

		// No ground or other world colliders exist, so a ray hits nothing.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class Collider : Component {
		bool enabledValue = true;

		// A disabled collider is not hit.
		public bool enabled {
			get { return enabledValue; }
			set { enabledValue = value; }
		}
	}

	public class BoxCollider : Collider {
		Vector3 sizeValue = Vector3.one;
		Vector3 centerValue = Vector3.zero;

		public Vector3 size {
			get { return sizeValue; }
			set { sizeValue = value; }
		}

		public Vector3 center {
			get { return centerValue; }
			set { centerValue = value; }
		}
	}
}
