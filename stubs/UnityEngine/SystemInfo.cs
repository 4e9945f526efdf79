// Stand-in for UnityEngine (the engine): SystemInfo, facts about the machine the player runs on.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine {

	public sealed class SystemInfo {
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

		public static string deviceModel { get { return "Stand-in player (" + RuntimeInformation.OSArchitecture + ")"; } }

		public static DeviceType deviceType { get { return DeviceType.Handheld; } }

		// Memory in megabytes.
		public static int systemMemorySize {
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}
	}
}
