// Stand-in for UnityEngine (the engine): Application (platform, frame rate, level loading, data path) and Screen (the host's screen size).
namespace UnityEngine {

	public sealed class Application {
		internal static int frameRate = -1;

		public static bool isEditor { get { return false; } }

		public static bool isPlaying { get { return true; } }

		// Unset or <= 0 means the host's default of 30 frames a second.
		public static int targetFrameRate {
			get { return frameRate; }
			set { frameRate = value; }
		}

		public static RuntimePlatform platform { get { return Host.Platform; } }

		public static SystemLanguage systemLanguage { get { return Host.Language; } }

		public static string persistentDataPath { get { return Host.DataPath; } }

		public static void OpenURL (string url) {
			Host.OpenedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit () {
			Host.QuitRequested = true;
		}

		// Destroys the scene's objects at the end of the frame and builds the registered scene.
		public static void LoadLevel (int index) {
			Host.LoadScene(index);
		}
	}

	public sealed class Screen {
		public static int width { get { return Host.ScreenWidth; } }

		public static int height { get { return Host.ScreenHeight; } }
	}
}
