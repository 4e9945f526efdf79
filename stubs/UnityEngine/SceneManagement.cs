// Stand-in for UnityEngine (the engine): the UnityEngine.SceneManagement namespace; the scripts only import it, so SceneManager has no members.
namespace UnityEngine.SceneManagement {

	public class SceneManager {
	}
}
