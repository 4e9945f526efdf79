/*
 * Trigger volume that changes the course camera when a horse's head collider passes through it,
 * always through CourseCameraController.instance. Entry applies cameraGroup and exit applies
 * endCameraGroup. Both skip horses that are not running, and both return early while
 * isTestForceCameraGroup is set.
 */
using UnityEngine;
public class ObserverCameraGroup : MonoBehaviour {

	public CameraGroup cameraGroup;
	public CameraGroup endCameraGroup = CameraGroup.NONE;

	public void OnTriggerEnter(Collider other){

		if (CourseCameraController.instance.isTestForceCameraGroup) return;

		HorseHeadCollider hhc = other.GetComponent<HorseHeadCollider>();

		if (hhc != null) {
			// A totalTimeCount of 0 makes entry ignore the horse; exit does not check it. The End
			// group locks onto any horse past 0.65 timeProgress, while every other group follows
			// only the isMe horse.
			if (hhc.control.horseAI.totalTimeCount != 0 && hhc.control.horseAI.isRunning) {
				if (cameraGroup == CameraGroup.End) {
					if (hhc.control.horseAI.timeProgress > 0.65f) {
						CourseCameraController.instance.SetupLockCamera (cameraGroup, hhc.control.horseAI);
					}
				} else {
					if (hhc.control.horseAI.isMe) {
						CourseCameraController.instance.SetupCamera (cameraGroup, hhc.control.horseAI);
					}
				}
			}
		}

	}


	public void OnTriggerExit(Collider other){

		if (CourseCameraController.instance.isTestForceCameraGroup) return;

		HorseHeadCollider hhc = other.GetComponent<HorseHeadCollider>();

		if (hhc != null) {
			if(hhc.control.horseAI.isRunning){
				if (endCameraGroup == CameraGroup.End) {
					// Unlike entry, exit does not lock the End camera for a fast-forwarding horse.
					if (hhc.control.horseAI.timeProgress > 0.65f && !hhc.control.horseAI.isFastForwarding) {
						CourseCameraController.instance.SetupLockCamera (CameraGroup.End, hhc.control.horseAI);
					}
				} else {
					if (hhc.control.horseAI.isMe) {
						if(endCameraGroup != CameraGroup.NONE){
							CourseCameraController.instance.SetupCamera (endCameraGroup, hhc.control.horseAI);
						}else{
							// With no endCameraGroup, the view returns to the current snipe
							// camera: ID 1 gives SnipeCamera2, while 0 and any other value give
							// SnipeCamera.
							var currIndex = CourseCameraController.instance.currentSnipeCameraID;
							var camGroup = CameraGroup.SnipeCamera;

							switch (currIndex) {
							case 0x0:
								camGroup = CameraGroup.SnipeCamera;
								break;
							case 0x1:
								camGroup = CameraGroup.SnipeCamera2;
								break;
							}
							CourseCameraController.instance.SetupCamera (camGroup, hhc.control.horseAI);
						}
					}
				}
			}
		}

	}

}
