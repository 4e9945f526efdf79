/*
 * Drives a transform from editable curves and starts automatically in Start. Play records the
 * current local position, world Euler angles and local scale. It then runs an iTween value from 0
 * to 1 over time seconds, looping if loop is set. Each update evaluates the curves at that value
 * and applies the enabled channels. Translation and rotation are added to the recorded values,
 * while scale replaces the current scale outright.
 */
using UnityEngine;

public class CustomAnimation : MonoBehaviour {
 
	public float time = 1.0f;
	/// <summary>
	/// The translation and rotation defaults are flat at 0 and the scale defaults are flat at 1, so
	/// enabling a channel without editing its curves leaves the transform unchanged.
	/// </summary>
	public AnimationCurve translation_curveX = AnimationCurve.Linear(0.0f,0.0f,1.0f,0.0f);	// a little funny trick to have non-worry defualt value;
	public AnimationCurve translation_curveY = AnimationCurve.Linear(0.0f,0.0f,1.0f,0.0f);
	public AnimationCurve translation_curveZ = AnimationCurve.Linear(0.0f,0.0f,1.0f,0.0f);
	public AnimationCurve rotation_curveX = AnimationCurve.Linear(0.0f,0.0f,1.0f,0.0f);
	public AnimationCurve rotation_curveY = AnimationCurve.Linear(0.0f,0.0f,1.0f,0.0f);
	public AnimationCurve rotation_curveZ = AnimationCurve.Linear(0.0f,0.0f,1.0f,0.0f);
	public AnimationCurve scale_curveX = AnimationCurve.Linear(0.0f,1.0f,1.0f,1.0f);
	public AnimationCurve scale_curveY = AnimationCurve.Linear(0.0f,1.0f,1.0f,1.0f);
	public AnimationCurve scale_curveZ = AnimationCurve.Linear(0.0f,1.0f,1.0f,1.0f);
	
	
	public bool loop;
	public bool translation;
	public bool isLocal_Translation;
	public bool rotation;
	public bool scale;
	public bool uniformScale;
	
	Vector3 _originPosition;
	Vector3 _originRotation;
	Vector3 _originScale;
	
	void Start () {
		Play ();
	}
	
	public void Play(){
		// These are taken on every Play, so calling Play mid-animation makes the displaced pose
		// the new base.
		_originPosition = transform.localPosition;
		_originRotation = transform.eulerAngles;
		_originScale = transform.localScale;
		
		iTween.ValueTo(gameObject,iTween.Hash("time",time,"from",0.0f,"to",1.0f,"easetype",iTween.EaseType.linear,"looptype",loop?iTween.LoopType.loop:iTween.LoopType.none,"onupdate",(System.Action<object>)delegate(object newVal){
			if(translation){
				if(!isLocal_Translation){
					transform.localPosition = _originPosition + new Vector3(
						translation_curveX.Evaluate((float)newVal),
						translation_curveY.Evaluate((float)newVal),
						translation_curveZ.Evaluate((float)newVal));
				}else{
					// The offsets follow the object's current right, up and forward axes, which
					// the rotation in the previous update may have turned.
					transform.localPosition = 
						_originPosition + 
						transform.right*translation_curveX.Evaluate((float)newVal) +
						transform.up*translation_curveY.Evaluate((float)newVal) +
						transform.forward*translation_curveZ.Evaluate((float)newVal);
				}
			}
			if(rotation){
				transform.eulerAngles = _originRotation + new Vector3(
					rotation_curveX.Evaluate((float)newVal),
					rotation_curveY.Evaluate((float)newVal),
					rotation_curveZ.Evaluate((float)newVal));	
			}
			if(scale){
				transform.localScale = new Vector3(scale_curveX.Evaluate((float)newVal),scale_curveY.Evaluate((float)newVal),scale_curveZ.Evaluate((float)newVal));
			}
			
		}));
		
	}
	
}
