// Stand-in for UnityEngine (the engine): AudioClip and AudioSource; a source keeps its settings and play state, no sound is made.
namespace UnityEngine {

	public sealed class AudioClip : Object {
		internal float m_Length;

		internal AudioClip () {
			name = "";
		}

		// Seconds; a placeholder clip is 0 long.
		public float length { get { return m_Length; } }
	}

	public sealed class AudioSource : Behaviour {
		bool m_Playing;
		bool m_Paused;
		float m_StartTime;
		float m_PausedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public float pitch { get; set; }
		public bool mute { get; set; }
		public bool loop { get; set; }

		public AudioSource () {
			volume = 1f;
			pitch = 1f;
		}

		// Playing from Play until Stop or Pause, or, without loop, until the clip's length has passed.
		public bool isPlaying {
			get {
				if (!m_Playing || m_Paused || clip == null) return false;
				if (!loop && Time.time - m_StartTime >= clip.length) {
					m_Playing = false;
					return false;
				}
				return true;
			}
		}

		// Seconds into the clip.
		public float time {
			get {
				if (clip == null || !m_Playing) return 0f;
				float t = (m_Paused ? m_PausedAt : Time.time) - m_StartTime;
				if (clip.length <= 0f) return 0f;
				return loop ? Mathf.Repeat(t, clip.length) : Mathf.Min(t, clip.length);
			}
			set { m_StartTime = (m_Paused ? m_PausedAt : Time.time) - value; }
		}

		public void Play () {
			m_Playing = true;
			m_Paused = false;
			m_StartTime = Time.time;
		}

		public void Stop () {
			m_Playing = false;
			m_Paused = false;
		}

		public void Pause () {
			if (!m_Playing || m_Paused) return;
			m_Paused = true;
			m_PausedAt = Time.time;
		}

		public void UnPause () {
			if (!m_Paused) return;
			m_Paused = false;
			m_StartTime += Time.time - m_PausedAt;
		}

		// A one-shot plays over whatever the source plays and does not change its state.
		public void PlayOneShot (AudioClip clip) {
		}

		public void PlayOneShot (AudioClip clip, float volumeScale) {
		}
	}
}
