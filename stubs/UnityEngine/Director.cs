// Stand-in for UnityEngine (the engine): UnityEngine.Experimental.Director as in Unity 5.3 (Playable, AnimationPlayable, AnimationClipPlayable, DirectorPlayer).
using System;

namespace UnityEngine.Experimental.Director {

	public class Playable : IDisposable {
		bool m_Disposed;

		public bool IsValid () {
			return !m_Disposed;
		}

		public void Dispose () {
			m_Disposed = true;
		}
	}

	public class AnimationPlayable : Playable {
	}

	public sealed class AnimationClipPlayable : AnimationPlayable {
		public AnimationClipPlayable (AnimationClip clip) {
			this.clip = clip;
		}

		public AnimationClip clip { get; private set; }
	}

	public class DirectorPlayer : Behaviour {
		Playable m_Playable;

		// Keeps the playable that is playing; nothing is animated.
		public void Play (Playable playable) {
			m_Playable = playable;
		}

		public void Stop () {
			m_Playable = null;
		}
	}
}
