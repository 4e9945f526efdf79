// Stand-in for UnityEngine (the engine): the UnityEngine.UI namespace, with Button only (the scripts name no other UI type).
namespace UnityEngine.UI {

	public class Button : MonoBehaviour {
	}
}
