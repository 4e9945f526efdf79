/*
 * Trigger that runs a side-on tracking shot of the player's horse. On entry, the event camera is
 * parented to Course.instance.myHorse, placed beside it and given a FixUp with forceX 20. On exit,
 * the camera is reparented to the course and control passes to endCameraGroup or the current snipe
 * camera. isMoving links the two handlers: exit acts only after a started shot, and further
 * entries are ignored until exit.
 */
using UnityEngine;
public class ObserverTrackShot : MonoBehaviour {

	public bool isMoving = false;

	public HorseAI target;
	private Camera eventCam;

	public enum DirectionOverride{
		NONE = 0x0,
		LeftTurn = 0x1,
		RightTurn = 0x2
	}

	public DirectionOverride directionOverride;

	float height = 5f;
	float distance = 10f;

	public CameraGroup endCameraGroup = CameraGroup.NONE;
	public void Start(){

	}

	public void OnTriggerEnter(Collider other){

		if (CourseCameraController.instance.isTestForceCameraGroup) return;

		// isMoving blocks re-entry while the shot runs; only the player's horse head entering
		// starts it.
		if(isMoving) return;

		HorseHeadCollider hhc = other.GetComponent<HorseHeadCollider>();

		if (hhc != null) {
			if (hhc.control.horseAI == Course.instance.myHorse && hhc.control.horseAI.totalTimeCount != 0 && !Course.instance.ended) {
				//Set Up Camera
				CourseCameraController.instance.SetupEventCamera(CameraGroup.TrackShotEvent, null,null);

				eventCam = CourseCameraController.instance.eventCamera;
				eventCam.transform.SetParent(Course.instance.myHorse.transform);

				// With the default values, a left turn puts the camera at local (-10, 5, 0) with
				// yaw 90. The camera then sits on the horse's -x side, looks along +x at the horse
				// and is pitched down 20 degrees. A right turn mirrors this to (10, 5, 0) with yaw
				// -90. Any directionOverride other than NONE replaces Course.instance.isLeftTurn.
				if(directionOverride != DirectionOverride.NONE){
					eventCam.transform.localPosition = new Vector3(directionOverride == DirectionOverride.LeftTurn ? -distance : distance, height);
					eventCam.transform.localEulerAngles = new Vector3(20f, directionOverride == DirectionOverride.LeftTurn ? 90 : -90, 0);
				}else{
					eventCam.transform.localPosition = new Vector3(Course.instance.isLeftTurn ? -distance : distance, height);
					eventCam.transform.localEulerAngles = new Vector3(20f, Course.instance.isLeftTurn ? 90 : -90, 0);
				}
				// The snipe-camera branch of exit destroys this FixUp, but the endCameraGroup
				// branch leaves it on the event camera.
				var fixUp = eventCam.gameObject.AddComponent<FixUp>();
				fixUp.forceX = 20f;

				isMoving = true;

			}
		}

	}

	public void OnTriggerExit(Collider other){

		if (CourseCameraController.instance.isTestForceCameraGroup) return;

		HorseHeadCollider hhc = other.GetComponent<HorseHeadCollider>();

		// Only myHorse leaving ends the shot; other horses crossing the volume are ignored.
		if (hhc != null && hhc.control.horseAI == Course.instance.myHorse) {

			if (isMoving) {
				CourseCameraController.instance.eventCamera.transform.SetParent (Course.instance.transform);

				isMoving = false;
				if(endCameraGroup != CameraGroup.NONE){
					CourseCameraController.instance.SetupCamera (endCameraGroup, hhc.control.horseAI);
				}else{
					GameObject.Destroy(eventCam.GetComponent<FixUp>());

					// This uses the same mapping as ObserverCameraGroup: ID 1 gives SnipeCamera2,
					// and any other value gives SnipeCamera.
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
					CourseCameraController.instance.SetupCamera (camGroup, Course.instance.myHorse);
				}

			}
		}

	}
}
