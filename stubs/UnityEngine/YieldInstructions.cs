// Stand-in for UnityEngine (the engine): yield instructions the coroutine scheduler understands.
namespace UnityEngine {

	public class YieldInstruction {
	}

	// Resumes after the given seconds of scaled time (a wait of 0 or less resumes on the next frame).
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	// Resumes after LateUpdate of the current frame.
	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	// Handle of a started coroutine; yielding it waits until that coroutine ends.
	public sealed class Coroutine : YieldInstruction {
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get { return true; } }
	}
}
