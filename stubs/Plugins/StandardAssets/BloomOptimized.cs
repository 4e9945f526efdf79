// Stand-in for Unity Standard Assets (UnityStandardAssets.ImageEffects.BloomOptimized): an image effect that only keeps enabled; it draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class BloomOptimized : MonoBehaviour {
	}
}
