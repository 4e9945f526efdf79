// Stand-in for UnityEngine (the engine): Time, simulated time advanced by the player loop (1/targetFrameRate per frame, scaled).
namespace UnityEngine {

	public sealed class Time {
		internal static float deltaValue;
		internal static float timeValue;
		internal static float scaleValue = 1f;
		internal static int frameValue;

		public static float deltaTime { get { return deltaValue; } }

		public static float time { get { return timeValue; } }

		public static float timeScale {
			get { return scaleValue; }
			set { scaleValue = value < 0f ? 0f : value; }
		}

		internal static void Reset () {
			deltaValue = 0f;
			timeValue = 0f;
			scaleValue = 1f;
			frameValue = 0;
		}
	}
}
