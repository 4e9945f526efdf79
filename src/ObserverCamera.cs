/*
 * Turns a camera on or off. Activation can first aim its AutoLookAt at a horse's CameraRoot, and
 * deactivation clears that target.
 */
using UnityEngine;

public class ObserverCamera : MonoBehaviour {

	public CameraGroup cameraGroup;
	public AutoLookAt autoLookAt;

	public void Activate(HorseAI horse = null){

		if(horse != null && horse.horseControl != null){
			autoLookAt.Setup(horse.horseControl.CameraRoot);
		}
		this.gameObject.SetActive(true);
		this.GetComponent<Camera>().enabled = true;
	}

	public void Deactivate(){
		autoLookAt.target_T = null;
		this.gameObject.SetActive(false);
		this.GetComponent<Camera>().enabled = false;
	}
}
