/*
 * Renders a camera into a screen sub-rectangle matching a UI area and fades a cover sprite's alpha
 * over it. Setup enables the camera, turns a UI position and size into viewport fractions of the
 * UI root rect, and sets the camera's depth one above the given layer. FadeIn and FadeOut tween
 * the alpha to 1 or 0 over 0.25 seconds, after first stopping any running tween. Reset stops
 * tweens and restores alpha 1, and Deactivate resets before disabling the camera.
 */
using UnityEngine;

using Game;

public class Camera3Dto2D : MonoBehaviour {
	
	public Camera cam;
	
	public Vector2 screenXY;
	public Vector2 ratio;
	public tk2dBaseSprite cover;
	public UnityStandardAssets.ImageEffects.BloomOptimized bloomEffect;
	
	public void Activate(){
		cam.enabled = true;
	}		
	public void Deactivate(){
		Reset ();
		cam.enabled = false;
	}
	
	void Start () {
		Reset ();
		Deactivate ();
		cover.gameObject.SetActive(true);
	}
	
	public void Reset(){
		iTween.Stop (cover.gameObject);
		cover.color = new Color(1,1,1,1);
	}
	
	public void Setup(Vector2 screenPos,Vector2 targetSize,GameLayer onLayer){
		Activate ();
		
		// Viewport units run from 0 to 1, so an x of 480 on a 960-wide root gives 0.5.
		screenXY.x =  screenPos.x / GameBase.instance.UIRoot_T.rect.width;
		screenXY.y = screenPos.y / GameBase.instance.UIRoot_T.rect.height;
		
		ratio.x = targetSize.x / GameBase.instance.UIRoot_T.rect.width;
		ratio.y = targetSize.y / GameBase.instance.UIRoot_T.rect.height;
		
		cam.rect =  new Rect(screenXY.x,screenXY.y,ratio.x,ratio.y);
		
		// A layer of 3 gives depth 4, which draws over cameras at depth 3.
		cam.depth = (int)onLayer + 1;
	}
	
	public void FadeIn(System.Action onComplete = null){
		iTween.Stop(cover.gameObject);
		iTween.ValueTo(cover.gameObject,iTween.Hash(
			"from",0f,"to",1f,"time",0.25f,
			"onupdate",
				(System.Action<object>)delegate(object newVal){
					cover.color = new Color(1,1,1,(float)newVal);	
				},
			"oncomplete",
				(System.Action<object>)delegate(object newVal){	
					if(onComplete != null) onComplete();
				}
		));
	}
	
	public void FadeOut(System.Action onComplete = null){
		iTween.Stop(cover.gameObject);
		iTween.ValueTo(cover.gameObject,iTween.Hash(
			"from",1f,"to",0f,"time",0.25f,
			"onupdate",
				(System.Action<object>)delegate(object newVal){
					cover.color = new Color(1,1,1,(float)newVal);	
				},
			"oncomplete",
				(System.Action<object>)delegate(object newVal){		
					if(onComplete != null) onComplete();
				}
		));
	}
	
	public void ForceFadeIn(){
		cover.color = new Color(1,1,1,1);
	}
	public void ForceFadeOut(){
		cover.color = new Color(1,1,1,0);
	}
}
