/*
 * Trigger that, when the isMe horse's head enters, switches to a snipe camera and tweens its field
 * of view to toFOV, passing time to the tween.
 */
using UnityEngine;

public class ObserverSnipeCamera : MonoBehaviour {

	public float toFOV;
	public int snipeCameraID = 1;
	public float time = 1f;

	public void OnTriggerEnter(Collider other){

		if (CourseCameraController.instance.isTestForceCameraGroup) return;

		var hhc = other.GetComponent<HorseHeadCollider>();

		if (hhc != null) {
			if (hhc.control.horseAI.totalTimeCount != 0) {
				if (hhc.control.horseAI.isMe) {
					// snipeCameraID is 1-based: 1 selects snipeCameras[0] with SnipeCamera, and 2
					// selects snipeCameras[1] with SnipeCamera2.
					var currIndex = snipeCameraID - 1;
					switch (currIndex) {
					case 0:
						CourseCameraController.instance.SetupCamera (CameraGroup.SnipeCamera, hhc.control.horseAI);
						break;
					case 1:
						CourseCameraController.instance.SetupCamera (CameraGroup.SnipeCamera2, hhc.control.horseAI);
						break;
					}
					// Stopping first keeps an earlier FOV tween from overlapping this one. The
					// start FOV is read after the stop, so the new tween begins wherever the old
					// one left off; for example, from 60 to 30, a tween value of 0.5 gives 45.
					iTween.Stop (CourseCameraController.instance.snipeCameras [currIndex].gameObject);
					var camFOV = CourseCameraController.instance.snipeCameras[currIndex].fieldOfView;
					Common.iTweenChange (CourseCameraController.instance.snipeCameras[currIndex].gameObject, time, (newVal) => {
						CourseCameraController.instance.snipeCameras[currIndex].fieldOfView = Mathf.Lerp(camFOV, toFOV, newVal);
					}, null);
				}
			}
		}

	}
}
