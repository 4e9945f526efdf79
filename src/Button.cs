/*
 * Makes an object touchable: iTouch finds it by raycast through its BoxCollider and calls its
 * public callback fields, while inCD blocks repeat taps for cd_time seconds.
 */
using System;
using UnityEngine;
using Game;

public class Button : MonoBehaviour {

	private BoxCollider _collider;
	public BoxCollider Collider
	{
		get
		{ 
			// Looked up once and then cached; this stays null if the object has no BoxCollider.
			if (_collider == null)
			{
				_collider = this.GetComponent<BoxCollider>();
			}
			return _collider;
		}
	}

	public Rect GetCenterBaseRect()
	{
		// x and y are the object's position in the UI root's local space, not a corner, and the
		// size comes from the collider.
		Vector3 p = Game.GameBase.GetUIRoot_T().InverseTransformPoint(this.transform.position);
		return new Rect(p.x, p.y, this.Collider.size.x, this.Collider.size.y); 
	}

	#region Event Define
	public System.Action OnFingerDown;
	public System.Action<Vector3> OnFingerUp;
	public System.Action OnTap;
	public System.Action<Vector2> OnSwipe;
	public System.Action OnLongTap;
	
	
	public System.Action OnHold;
	public System.Action<Vector3, Vector2> OnDrag;
	public System.Action<DraggableButton, Action> OnDropIn;

	public bool isBlocker = false;

	public bool _inCD = false;
	public bool inCD
	{
		get{ return _inCD; }
		// Only the change from false to true schedules StartCD, so setting true again during the
		// cooldown does not extend it; with 0.6 seconds, taps are ignored for 0.6 seconds.
		set{ if (value && !_inCD) {base.Invoke("StartCD", cd_time);} _inCD = value; }
	}
	private void StartCD()
	{
		if (this != null)
		{
			_inCD = false;
		}
	}
	public float cd_time = 0.6f;


	#endregion

	public void Activate()
	{
		this.enabled = true; 
		Collider.enabled = true; 
	}
	public void Deactivate() 
	{
		this.enabled = false; 
		Collider.enabled = false; 
	}

	public void Reset()
	{
		// Adds a BoxCollider when the component is added or reset in the editor and none exists
		// yet.
		if (this.GetComponent<BoxCollider>() == null)
		{
			_collider = this.gameObject.AddComponent<BoxCollider>();
		}
	}
}
