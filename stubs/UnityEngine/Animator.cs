// Stand-in for UnityEngine (the engine): Animator, AnimatorStateInfo, Motion and AnimationClip; parameters and the played state are kept, nothing moves.
using System.Collections.Generic;
using UnityEngine.Experimental.Director;

namespace UnityEngine {

	public class Motion : Object {
	}

	public sealed class AnimationClip : Motion {
		internal float m_Length;

		public AnimationClip () {
			name = "";
		}

		// Seconds; a placeholder clip is 0 long.
		public float length { get { return m_Length; } }
	}

	public struct AnimatorStateInfo {
		internal int m_FullPath;
		internal float m_Length;
		internal float m_NormalizedTime;

		public int fullPathHash { get { return m_FullPath; } }
		public float length { get { return m_Length; } }
		public float normalizedTime { get { return m_NormalizedTime; } }

		public bool IsName (string name) {
			return Animator.StringToHash(name) == m_FullPath;
		}
	}

	public sealed class Animator : DirectorPlayer {
		Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		Dictionary<int, int> m_Ints = new Dictionary<int, int>();
		Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		Dictionary<int, int> m_States = new Dictionary<int, int>();

		public float speed { get; set; }

		public Animator () {
			speed = 1f;
		}

		// CRC-32 (IEEE) of the UTF-8 name: the same name always gives the same id.
		public static int StringToHash (string name) {
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? "")) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetFloat (int id, float value) { m_Floats[id] = value; }
		public float GetFloat (int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
		public void SetInteger (int id, int value) { m_Ints[id] = value; }
		public int GetInteger (int id) { int v; return m_Ints.TryGetValue(id, out v) ? v : 0; }
		public void SetBool (int id, bool value) { m_Bools[id] = value; }
		public bool GetBool (int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
		// A trigger stays set until reset (no state machine consumes it here).
		public void SetTrigger (int id) { m_Bools[id] = true; }
		public void ResetTrigger (int id) { m_Bools[id] = false; }

		public void Play (int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			m_States[layer < 0 ? 0 : layer] = stateNameHash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			AnimatorStateInfo info = new AnimatorStateInfo();
			int s;
			if (m_States.TryGetValue(layerIndex, out s)) info.m_FullPath = s;
			return info;
		}

		// No transition is ever under way: the next state is empty (length 0).
		public AnimatorStateInfo GetNextAnimatorStateInfo (int layerIndex) {
			return new AnimatorStateInfo();
		}
	}
}
