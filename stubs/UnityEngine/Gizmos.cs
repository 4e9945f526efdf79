// Stand-in for UnityEngine (the engine): Gizmos, editor drawing; nothing is drawn in a player.
namespace UnityEngine {

	public sealed class Gizmos {
		public static Color color { get; set; }

		public static void DrawWireSphere (Vector3 center, float radius) {
		}

		public static void DrawRay (Vector3 from, Vector3 direction) {
		}
	}
}
