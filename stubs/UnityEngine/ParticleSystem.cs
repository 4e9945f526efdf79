// Stand-in for UnityEngine (the engine): ParticleSystem; it keeps its play state (duration plus lifetime, or looping) and emits nothing.
namespace UnityEngine {

	public sealed class ParticleSystem : Component {
		bool m_Playing;
		bool m_Paused;
		float m_StartTime;

		public bool enableEmission { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		public float startLifetime { get; set; }
		public float duration { get; internal set; }

		// As a new system in Unity: 5 s long, looping, playing from the start, emitting.
		public ParticleSystem () {
			enableEmission = true;
			loop = true;
			playOnAwake = true;
			startLifetime = 5f;
			duration = 5f;
			m_Playing = true;
			m_StartTime = Time.time;
		}

		// A looping system plays until stopped; another stops once its duration and its particles' lifetime have passed.
		public bool isPlaying {
			get {
				if (m_Playing && !m_Paused && !loop && Time.time - m_StartTime >= duration + startLifetime) m_Playing = false;
				return m_Playing && !m_Paused;
			}
		}

		public bool isPaused { get { return m_Playing && m_Paused; } }

		public bool isStopped { get { return !isPlaying && !m_Paused; } }

		public void Play () {
			if (!m_Paused) m_StartTime = Time.time;
			m_Playing = true;
			m_Paused = false;
		}

		public void Stop () {
			m_Playing = false;
			m_Paused = false;
		}

		public void Pause () {
			if (m_Playing) m_Paused = true;
		}
	}
}
