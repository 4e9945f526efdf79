// Stand-in for UnityEngine (the engine): Debug, the log, written to standard error.
using System;

namespace UnityEngine {

	public sealed class Debug {
		// Set by the host to silence Log and LogWarning; LogError and LogException are always written.
		public static bool Quiet;

		public static bool isDebugBuild { get { return false; } }

		public static void Log (object message) {
			if (!Quiet) Console.Error.WriteLine(Text(message));
		}

		public static void LogWarning (object message) {
			if (!Quiet) Console.Error.WriteLine("Warning: " + Text(message));
		}

		public static void LogError (object message) {
			Console.Error.WriteLine("Error: " + Text(message));
		}

		public static void LogException (Exception exception) {
			Console.Error.WriteLine("Exception: " + exception);
		}

		static string Text (object message) {
			return message == null ? "Null" : message.ToString();
		}
	}
}
