/*
 * Switches the race view between fixed cameras (event, follow, side, snipe) and scene observer
 * cameras grouped by CameraGroup. Setup must run once first: it indexes the tagged observer
 * cameras into observerDict, applies the course's snipe field of view and turns everything off.
 * SetupCamera then routes each request to a per-kind setup method, and a locked group blocks
 * default requests until unlockCamera restores the remembered default. Enabling any camera first
 * disables all cameras, including the observer cameras, so only the newly requested one stays
 * active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Experimental.Director;
using System.Linq;
using System;

public class CourseCameraController : MonoBehaviour {

	/// <summary>
	/// The key is the group's enum value plus the camera's position within its group, so for a
	/// group with value N and three cameras the keys are N, N+1 and N+2.
	/// </summary>
	public Dictionary<int, ObserverCamera> observerDict = new Dictionary<int, ObserverCamera> ();
	public static CourseCameraController instance;

	public Camera eventCamera;
	public Camera followCamera;
	public Camera sideCamera;
	public Camera[] snipeCameras;
	public int currentSnipeCameraID;

	public bool isTestForceCameraGroup;
	public CameraGroup testforceCameraGroup = CameraGroup.NONE;
	public CameraGroup defaultCameraGroup;
	public CameraGroup lockCameraGroup = CameraGroup.NONE;

	public AnimationClip startCamera_AnimationClip1_Left;
	public AnimationClip startCamera_AnimationClip2_Right;

	public void Awake()
	{
		instance = this;
	}

	public void Setup()
	{
		var objs = GameObject.FindGameObjectsWithTag ("ObserverCamera");
		var cams = new List<ObserverCamera> ();
		for (int i = 0; i < objs.Length; i++) {
			var cam = objs [i].GetComponent<ObserverCamera> ();
			if (cam != null) {
				cams.Add (cam);
			}
		}
			
		// OrderBy is a stable sort, so cameras inside one group keep the order
		// FindGameObjectsWithTag returned them in.
		cams = cams.OrderBy (cam => (int)cam.cameraGroup).ToList ();
		
		var subID = 0;
		var currentGp = CameraGroup.NONE;
		for (int i = 0; i < cams.Count; i++)
		{
			if (currentGp != cams [i].cameraGroup) {
				currentGp = cams [i].cameraGroup;
				subID = 0;
			}

			// Dictionary.Add throws on a repeated key, so group enum values must sit further apart
			// than the number of cameras in the lower group.
			observerDict.Add ((int)cams [i].cameraGroup + subID, cams [i]);
			subID++;
		}

		// A value of -1 in the course setting leaves each snipe camera's own field of view
		// unchanged.
		if (Course.instance.setting.defaultSnipeFieldOfView != -1) {
			foreach (var cam in snipeCameras) {
				cam.fieldOfView = Course.instance.setting.defaultSnipeFieldOfView;
			}
		}
		DisableAllCamera ();
	}

	public void EnableCamera(CameraGroup gp)
	{
		DisableAllCamera ();
		switch (gp)
		{
			case CameraGroup.StartEvent:
			case CameraGroup.FinishEvent:
			case CameraGroup.TrackShotEvent:       
				eventCamera.enabled = true;
				break;

			case CameraGroup.SideCamera:
				sideCamera.enabled = true;
				break;

			case CameraGroup.FollowCamera:
				followCamera.enabled = true;
				break;

			case CameraGroup.SnipeCamera:
				snipeCameras [0].enabled = true;
				break;

			case CameraGroup.SnipeCamera2:
				snipeCameras [1].enabled = true;
				break;
		}
	}

	public void DisableAllCamera()
	{
		eventCamera.enabled = false;
		sideCamera.enabled = false;
		followCamera.enabled = false;
		foreach (var cam in snipeCameras) {
			cam.enabled = false;
		}
		SwitchOffObserverCamera ();
	}

	private bool _firstEnd = true;
	public void SetupLockCamera(CameraGroup camGP, HorseAI horse)
	{
		// _firstEnd is never set back to true, so OnEndCameraAvailable fires on the first End lock
		// only, for the whole life of this controller.
		if (camGP == CameraGroup.End && _firstEnd == true) {
			_firstEnd = false;
			if (Course.instance.OnEndCameraAvailable != null) {
				Course.instance.OnEndCameraAvailable ();
			}
		}
		lockCameraGroup = camGP;
		SetupCamera (camGP, horse, false);
	}

	public void unlockCamera(HorseAI horse)
	{
		lockCameraGroup = CameraGroup.NONE;
		SetupCamera (defaultCameraGroup, horse, false);
	}

	/// <summary>
	/// With a lock active, a default request only records the group: for example, with End locked,
	/// SetupCamera(FollowCamera, h) stores FollowCamera without switching, and unlockCamera later
	/// applies it. Lock and unlock calls pass isDefault false, so they always switch.
	/// </summary>
	public void SetupCamera(CameraGroup camGP, HorseAI horse, bool isDefault = true)
	{
		if (isDefault) {
			defaultCameraGroup = camGP;
		}

		if (lockCameraGroup == CameraGroup.NONE || isDefault == false) {
			if (camGP == CameraGroup.SideCamera) {
				SetupSideCamera (horse);
			} else if (camGP == CameraGroup.FollowCamera) {
				SetupFollowCamera (horse);
			} else if (camGP == CameraGroup.SnipeCamera || camGP == CameraGroup.SnipeCamera2 || camGP == CameraGroup.NearestSnipeCamera) {
				SetupSnipeCamera (camGP, horse);
			} else {
				SetupObserverCamera (camGP, horse);
			}
		}
	}
		
	public void SetupEventCamera(CameraGroup camGp, HorseAI horse, Action onComplete = null)
	{
		EnableCamera (camGp);
		switch (camGp)
		{
			case CameraGroup.StartEvent:
				// The start clip depends on the course's turn direction; the event camera is
				// reparented under the gate's animation root so the clip moves it, and once the
				// delay elapses it is aimed at the horse and onComplete runs.
				var playable = new AnimationClipPlayable(Course.instance.isLeftTurn ? startCamera_AnimationClip1_Left : startCamera_AnimationClip2_Right);
				Course.instance.gate.eventCamera = eventCamera;
				eventCamera.transform.SetParent (Course.instance.gate.startCameraRoot_Anim.transform);
				Common.InitGameObject (eventCamera.gameObject);
				Course.instance.gate.startCameraRoot_Anim.Play(playable);

				StartCoroutine (CoroutineAction(()=>{
					eventCamera.GetComponent<AutoLookAt>().Setup(horse.transform);
					if (onComplete != null) {
						onComplete ();
					}
				}, startCamera_AnimationClip1_Left.length));
				break;

			case CameraGroup.FinishEvent:
				// For the finish, the horse's control takes the event camera and becomes
				// responsible for invoking onComplete.
				horse.horseControl.SetFinishEventCamera(eventCamera, onComplete);

				break;

			case CameraGroup.TrackShotEvent:
				break;
		}
	}

	IEnumerator CoroutineAction(System.Action action, float second)
	{
		yield return new WaitForSeconds (second);
		action ();
	}

	public void SetupFollowCamera(HorseAI horse)
	{
		EnableCamera (CameraGroup.FollowCamera);
		horse.gameObject.name += "(Me)";
		horse.SetFollowCamera (followCamera);
	}

	public void SetupSideCamera(HorseAI horse)
	{
		EnableCamera (CameraGroup.SideCamera);
		SwitchOffObserverCamera ();
		horse.gameObject.name += "(Me)";
		horse.SetSideCamera (sideCamera);
	}

	public void SetupSnipeCamera(CameraGroup snipeCamGp, HorseAI horse)
	{
		int snipeID = 0;
		if (snipeCamGp == CameraGroup.SnipeCamera) {
			snipeID = 0;
		} else if (snipeCamGp == CameraGroup.SnipeCamera2) {
			snipeID = 1;
		} else if (snipeCamGp == CameraGroup.NearestSnipeCamera) {
			// The sentinel is larger than any expected distance, so the first camera checked
			// always replaces it and the closest camera ends up in snipeID.
			var minDist = 1000000f;
			for (int i = 0; i < snipeCameras.Length; i++) {
				var dist = Vector3.Distance (snipeCameras [i].transform.position, horse.transform.position);
				if (dist < minDist) {
					minDist = dist;
					snipeID = i;
				}
			}
		}
		// Clamping maps SnipeCamera2 onto index 0 when only one snipe camera is assigned.
		snipeID = Mathf.Clamp (snipeID, 0, snipeCameras.Length - 1);
		currentSnipeCameraID = snipeID;

		// Only the snipe camera at the chosen index is turned on.
		DisableAllCamera ();
		Camera snipeCamera = snipeCameras [snipeID];
		snipeCamera.enabled = true;
		SwitchOffObserverCamera ();
		horse.gameObject.name += "(Me)";
		horse.SetSnipeCamera (snipeCamera);
	}

	public void SetupObserverCamera(CameraGroup camGp, HorseAI horse = null)
	{
		EnableCamera (camGp);
		SwitchOnObserverCamera (camGp, horse);
	}

	void SwitchOnObserverCamera(CameraGroup camGp, HorseAI horse = null)
	{
		var camCount = 0;
		var keys = new List<int>();
		foreach (var cam in observerDict.Values) {
			if (cam.cameraGroup != camGp) {
				cam.Deactivate ();
			} else {
				// Keys are rebuilt as group value plus a running count, matching the numbering
				// Setup used, whatever order the values come out in.
				keys.Add ((int)camGp + camCount);
				camCount++;
			}
		}

		// Random.Range with ints excludes the upper bound, so with three cameras the offset is 0,
		// 1 or 2; with none, no key matches and nothing is activated.
		var rndCamID = (int)camGp + UnityEngine.Random.Range (0, camCount);
		for (int i = 0; i < keys.Count; i++) {
			if (keys [i] == rndCamID) {
				// The End group's camera is activated without a horse to follow.
				if (camGp != CameraGroup.End) {
					observerDict [rndCamID].Activate (horse);
				} else {
					observerDict [rndCamID].Activate (null);
				}
			} else {
				observerDict [keys [i]].Deactivate ();
			}
		}
	}

	void SwitchOffObserverCamera()
	{
		foreach (var cam in observerDict.Values) {
			cam.Deactivate ();
		}
	}
}
