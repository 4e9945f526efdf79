/*
 * Marker for one horse on the progress bar. It shows the 1-based number and entry colour for the
 * horse's 0-based id, and flips for right turns.
 */
using UnityEngine;

public class RaceProgressNode : MonoBehaviour {

	public TextMesh label;
	public tk2dSprite bg;

	public Material multiplyM;

	public void Setup(int id, bool isLeftTurn){
		TextControl.SetText(label, (id + 1).ToString());
		// Each id gets its own z (-5, -10, and so on). OnUpdate keeps that z while setting only x
		// and y.
		transform.localPosition = new Vector3(0, 0, -5 * (id + 1));
		bg.GetRenderer().sharedMaterial = multiplyM;
		bg.color = CourseSetting.entryColors[id];
		if(!isLeftTurn){
			bg.FlipX = true;
		}
	}

	public void OnUpdate(float x, float y){
		transform.localPosition = new Vector3(x, y, transform.localPosition.z);
	}
}
