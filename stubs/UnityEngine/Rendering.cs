// Stand-in for UnityEngine (the engine): UnityEngine.Rendering enums a renderer keeps (ShadowCastingMode, ReflectionProbeUsage), with Unity's values.
namespace UnityEngine.Rendering {

	public enum ShadowCastingMode {
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3,
	}

	public enum ReflectionProbeUsage {
		Off = 0,
		BlendProbes = 1,
		BlendProbesAndSkybox = 2,
		Simple = 3,
	}
}
