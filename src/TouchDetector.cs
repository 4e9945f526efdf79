/*
 * Turns raw pointer input into gesture calls on iTouch and TouchEvent. In the Unity editor it
 * reads the left mouse button; on other platforms it reads the first touch. A press records the
 * start time and position and calls FingerDown. While the pointer is held, it reports per-frame
 * drag deltas (optionally scaled to a target screen size), fires Hold once past holdLimit and
 * raises OnFingerMove. On release it classifies the gesture as a tap, a swipe or a long tap, calls
 * FingerUp, resets its state and clears every TouchEvent handler, so TouchEvent handlers last for
 * one gesture only.
 */
using UnityEngine;
using Game;

public class TouchDetector : MonoBehaviour {

	/// <summary>
	/// When set, Start computes one ratio that scales drag deltas to targetScreenSize.
	/// </summary>
	public bool useForceScreenSize;
	public Vector2 targetScreenSize;
	public float matchWidthHeightRatio;

	private bool matchWidth;
	private bool matchHeight;
	
	private static float tapLimit = 0.7f;
	private static float holdLimit = 0.7f;
	private static float swipeFactor = 40f;
	private static float movedLimit = 20f;
	
	
	/* 현재 시작 시간 : Time.time */
	public float startTime;
	
	/* 현재 pressed 상태로 돈 시간 : Time.deltaTime */
	public float holdTime;
	
	/* 첫 터치 위치 : Input.mousePosition */
	public Vector3 startPosition = new Vector3(0f, 0f, 0f);
	
	/* 전 프레임과의 거리 차 : startPosition - lastPosition */
	public Vector3 deltaPosition = new Vector3(0f, 0f, 0f);
	
	/* 전 프레임의 위치 : Input.mousePosition */
	public Vector3 lastPosition = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Both components hold the same ratio, so scaling keeps the direction of a delta.
	/// </summary>
	private Vector2 DeviceToScreenRatio = Vector2.zero;

	void Start()
	{
		if (useForceScreenSize)
		{
			// A value below 0.5 matches width; any other value matches height.
			if (matchWidthHeightRatio < 0.5f)
			{
				matchWidth = true;
			}
			else
			{
				matchHeight = true;
			}
			
			float ratio = 0;
			if (matchWidth)
			{
				// Example: a target width of 1280 on a 640-pixel camera gives 2, so a 10-pixel
				// move is reported as 20.
				ratio = targetScreenSize.x / Camera.main.pixelWidth;
			}
			else if (matchHeight)
			{
				ratio = targetScreenSize.y / Camera.main.pixelHeight;
			}
			
			DeviceToScreenRatio.x = ratio;
			DeviceToScreenRatio.y = ratio;
		}
	}
	/// <summary>
	/// Only its default of 0 is used, so any non-zero movement counts as a drag.
	/// </summary>
	private static float dragLimiter;
	/// <summary>
	/// On the press frame this is only set; drag, hold and move handling in the editor start on the
	/// next frame.
	/// </summary>
	private bool _clicked = false;
	/// <summary>
	/// Makes Hold fire at most once per press; cleared on release.
	/// </summary>
	private bool _holdFired = false;
	private void Update()
	{
		InputType inputType;
		if (Application.platform == RuntimePlatform.OSXEditor	//에디터
			|| Application.platform == RuntimePlatform.WindowsEditor ) //에디터는 마우스 이용해서 체크
		{            
			if(Input.GetMouseButtonDown(0))
			{//mouse0버튼을 누른 그 순간
				startTime = Time.time;
				startPosition = Input.mousePosition;
				lastPosition = Input.mousePosition;
				
				iTouch.FingerDown(Input.mousePosition);
				if (TouchEvent.OnFingerDown != null)
				{
					TouchEvent.OnFingerDown();
				}
			}
			
			if(Input.GetMouseButton(0))
			{//mouse0버튼을 누르고 있을 떄,
				if(_clicked)
				{
					holdTime = Time.time - startTime;
					deltaPosition = Input.mousePosition - lastPosition;
					lastPosition = Input.mousePosition;
					
					// 크기 맞춰주기
					Vector3 resizedDeltaposition = deltaPosition;
					if (useForceScreenSize)
					{
						resizedDeltaposition.x = resizedDeltaposition.x * this.DeviceToScreenRatio.x;
						resizedDeltaposition.y = resizedDeltaposition.y * this.DeviceToScreenRatio.y;
					}
					if (resizedDeltaposition.magnitude > dragLimiter)
					{
						iTouch.Drag(Input.mousePosition, resizedDeltaposition);
					}
					// 0.7초 홀드하면 홀드로 판단
					if (holdTime > holdLimit && !_holdFired)
					{
						iTouch.Hold();
						_holdFired = true;
					}
					if (TouchEvent.OnFingerMove != null)
					{
						TouchEvent.OnFingerMove(new Vector2(resizedDeltaposition.x, resizedDeltaposition.y));
					}
				}
				else
				{
					_clicked = true;
				}
			}
			
			if(Input.GetMouseButtonUp(0))
			{//mouse0버튼 때는 순간
				holdTime = Time.time - startTime;
				
				/* 누른 시간 판정 */
				if(holdTime < tapLimit)
				{
					// swipeLimit is the screen diagonal divided by 40; for 1920x1080 that is about
					// 2203 / 40, roughly 55 pixels.
					float swipeLimit = Mathf.Sqrt((float)(Screen.width * Screen.width + Screen.height * Screen.height)) / swipeFactor;
					// Only the last frame's delta is tested, so a slow drag across the screen is
					// not a swipe.
					float distance = deltaPosition.magnitude;
					
					/* 이동 거리 판정 */
					if( distance < swipeLimit ) {
						float moved = (startPosition - Input.mousePosition).magnitude;
						// A short press that moved 20 pixels or more in total is neither a tap nor
						// a swipe, and no gesture call is made.
						if(moved < movedLimit)
						{
							inputType = InputType.tap;
						}
						else
						{
							inputType = InputType.none;
						}
					}
					else
					{
						inputType = InputType.swipe;
					}
				} 
				else 
				{
					// A press of 0.7 seconds or longer is a long tap whatever the movement.
					inputType = InputType.longTap;
				}
				
				switch(inputType) {
				case InputType.tap:
					iTouch.Tap();
					break;
				case InputType.swipe:
					iTouch.Swipe(deltaPosition);
					break;
				case InputType.longTap:
					iTouch.LongTap(Input.mousePosition);
					break;
				}
				
				iTouch.FingerUp(Input.mousePosition);
				
				startTime = 0;
				holdTime = 0;
				startPosition = new Vector3(0f, 0f, 0f);
				deltaPosition = new Vector3(0f, 0f, 0f);
				lastPosition = new Vector3(0f, 0f, 0f);
				_clicked = false;
				_holdFired = false;
				if (TouchEvent.OnFingerUp != null)
				{
					TouchEvent.OnFingerUp();
				}
				// Runs after OnFingerUp, so handlers for this gesture get their release call
				// before they are cleared.
				TouchEvent.ClearAllEvent();
			}
			
			
		} else
		{//모바일
			if(Input.touchCount > 0)
			{//모바일
				// Only the first touch is tracked; other fingers are ignored.
				Touch touch = Input.GetTouch( 0 );
				switch(touch.phase)
				{
				case TouchPhase.Began:
					startTime = Time.time;
					startPosition = this.v2_to_v3(touch.position);
					lastPosition = this.v2_to_v3(touch.position);
					
					iTouch.FingerDown(v2_to_v3(touch.position));
					if (TouchEvent.OnFingerDown != null)
					{
						TouchEvent.OnFingerDown();
					}
					break;
				case TouchPhase.Moved:
					holdTime = Time.time - startTime;
					deltaPosition = this.v2_to_v3(touch.position) - lastPosition;
					lastPosition = this.v2_to_v3(touch.position);
					
					// 크기 맞춰주기
					Vector3 resizedDeltaposition = deltaPosition;
					if (useForceScreenSize)
					{
						resizedDeltaposition.x = resizedDeltaposition.x * this.DeviceToScreenRatio.x;
						resizedDeltaposition.y = resizedDeltaposition.y * this.DeviceToScreenRatio.y;
					}
					if (resizedDeltaposition.magnitude > dragLimiter)
					{
						iTouch.Drag(Input.mousePosition, resizedDeltaposition);
					}
					
					if (holdTime > holdLimit && !_holdFired)
					{
						iTouch.Hold();
						_holdFired = true;
					}
					if (TouchEvent.OnFingerMove != null)
					{
						TouchEvent.OnFingerMove(resizedDeltaposition);
					}
					
					break;
				// A finger held still can still fire Hold, since Moved alone would miss it.
				case TouchPhase.Stationary:
					holdTime = Time.time - startTime;
					
					if (holdTime > holdLimit && !_holdFired)
					{
						iTouch.Hold();
						_holdFired = true;
					}
					
					break;
				case TouchPhase.Ended:
					holdTime = Time.time - startTime;
					
					/* 누른 시간 판정 */
					if(holdTime < tapLimit)
					{
						float distance = deltaPosition.magnitude;
						float swipeLimit = Mathf.Sqrt((float)(Screen.width * Screen.width + Screen.height * Screen.height)) / swipeFactor;
						
						/* 이동 거리 판정 */
						if( distance < swipeLimit ) {
							float moved = (startPosition - Input.mousePosition).magnitude;
							
							if(moved < movedLimit)
							{
								inputType = InputType.tap;
							}
							else
							{
								inputType = InputType.none;
							}
							
						}
						else
						{
							inputType = InputType.swipe;
						}
					} 
					else 
					{
						inputType = InputType.longTap;
					}
					
					switch(inputType) {
					case InputType.tap:
						iTouch.Tap();
						break;
					case InputType.swipe:
						iTouch.Swipe(deltaPosition);
						break;
					case InputType.longTap:
						iTouch.LongTap(this.v2_to_v3(touch.position));
						break;
					}
					
					iTouch.FingerUp(this.v2_to_v3(touch.position));
					
					startTime = 0;
					holdTime = 0;
					startPosition = new Vector3(0f, 0f, 0f);
					deltaPosition = new Vector3(0f, 0f, 0f);
					lastPosition = new Vector3(0f, 0f, 0f);
					_holdFired = false;
					if (TouchEvent.OnFingerUp != null)
					{
						TouchEvent.OnFingerUp();
					}
					TouchEvent.ClearAllEvent();
					break;
				// A cancelled touch resets nothing and makes no FingerUp call.
				case TouchPhase.Canceled:
					break;
				
				}
			}
		}
	}

	public Vector3 v2_to_v3(Vector2 vec2)
	{
		// z is set to 0.
		return new Vector3(vec2.x,vec2.y,0);
	}
	
}
