// Stand-in for UnityEngine (the engine): Behaviour (enabled) and MonoBehaviour (messages, coroutines, Invoke by method name).
using System;
using System.Collections;

namespace UnityEngine {

	public class Behaviour : Component {
		internal bool enabledFlag = true;

		// Disabling stops Update and LateUpdate (and calls OnDisable), not coroutines.
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null) Host.EnabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool enableCalled;
		internal bool started;

		// Runs the routine at once up to its first yield; the player loop resumes it.
		public Coroutine StartCoroutine (IEnumerator routine) {
			return Host.StartCoroutine(this, routine);
		}

		// Only coroutines started by name stop by name; this code starts none that way, so nothing stops.
		public void StopCoroutine (string methodName) {
		}

		public void Invoke (string methodName, float time) {
			Host.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Host.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke () {
			Host.CancelInvokes(this);
		}
	}
}
