/*
 * Each LateUpdate, records the distance from this camera to target_T; while no target is set, the
 * last value is kept.
 */
using UnityEngine;

public class SnipeCamera : MonoBehaviour {

	public Transform target_T;
	public float distance;
	public void Setup(Transform in_Target){
		target_T = in_Target;
	}
	public void LateUpdate() {
		if (target_T != null) {
			distance = (-this.transform.position + target_T.position).magnitude;
		}
	}



}
