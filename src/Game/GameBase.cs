/*
 * Acts as a scene singleton that holds the UI layer transforms and the shared overlay sprites, and
 * offers static helpers that other code reaches through the instance stored in Awake. Awake hides
 * the black and white overlays at alpha zero and copies a label prefab's texture into text_M.
 * Start then launches a looping iTween value. The fade helpers move an overlay to a layer depth,
 * tween its alpha with iTween and run callbacks, so a fade-in's completion can start the matching
 * fade-out. Other helpers convert UI positions, block touches, defer actions by coroutine, log
 * analytics and open a web view inside a popup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace Game{
	public class GameBase : MonoBehaviour
	{
		/// <summary>
		/// Local z values used when placing the overlays. Each layer is one layerDepth further
		/// negative than the one before: 0, -2000, -4000, -6000.
		/// </summary>
		public const float layerDepth = 2000.0f;
		const float viewDepth = 0.0f;
		const float staticViewDepth = -2000.0f;
		const float popupViewDepth = -4000.0f;
		const float dialogDepth = -6000.0f;

		public RectTransform 	UIRoot_T;
		public RectTransform 	viewLayer_T;
		public RectTransform	staticViewLayer_T;
		public RectTransform 	popupViewLayer_T;
		public RectTransform 	dialogLayer_T;

		public tk2dBaseSprite 	black;
		public tk2dBaseSprite 	white;
		public Button 			touchBlock;

		public Camera3Dto2D         camera3Dto2D;
		public Material				text_M;

		/// <summary>
		/// Set in Awake by whichever instance wakes last. Nothing checks for a second instance, and
		/// the static helpers dereference it, so they cannot be used before Awake has run.
		/// </summary>
		private static GameBase _instance;
		public static GameBase instance{
			get{
				return _instance;
			}
		}

		public static RectTransform GetUIRoot_T(){
			return instance.UIRoot_T;
		}

		public void Awake(){
			_instance = this;

			// Starting at alpha 0 matters because the fade methods compare the current alpha with
			// their target and skip the tween when the two are equal. A FadeOutBlack issued now
			// goes straight to its callback.
			black.color = new Color(1,1,1,0);
			black.gameObject.SetActive(false);

			white.color = new Color(1,1,1,0);
			white.gameObject.SetActive(false);

			SetupTextMaterial();
		}

		public void Start(){
			SetupITweenUpdate();
		}

		/***** ITween 更新數值 *****/
		private GameObject iTweenValue_GO;
		/// <summary>
		/// Swings from 0.2 to 1.0 and back, one second per leg, for as long as the helper object
		/// lives. Each new value is also pushed to onITweenValueUpdate subscribers.
		/// </summary>
		public float iTweenValue = 0;
		public System.Action<float> onITweenValueUpdate;
		public void SetupITweenUpdate()
		{
			// The endless tween runs on its own child object, which keeps it apart from tweens on
			// other objects. It is destroyed along with its parent.
			iTweenValue_GO = new GameObject("iTweenValue");
			iTweenValue_GO.transform.SetParent(transform);
			iTween.ValueTo(iTweenValue_GO, iTween.Hash( "from", 0.2f, "to", 1.0f, "time", 1f, "looptype", iTween.LoopType.pingPong,
				"onupdate", (System.Action<object>)((newVal) =>
					{
						iTweenValue = (float)newVal;
						if (onITweenValueUpdate != null)
						{
							onITweenValueUpdate(iTweenValue);
						}
					})
			));
		}

		/***** 這是一定要的 不然沒有辦法用 3D physic check ******/
        public static Camera3Dto2D Get3DCamera()
        {
            return instance.camera3Dto2D;
        }

        //這用在把世界座標轉成目前 UI 座標系統下的有效座標
        public static Vector3 GetScreenPosition(Vector3 uiWorldPos)
        {
            Vector3 screenPos = Vector3.zero;
			// Converts the world point into UIRoot_T local space and then shifts it by half the
			// width and half the height. With a centred pivot this moves the origin to the
			// bottom-left corner: on a 1280x720 root, the root's centre returns (640, 360).
			screenPos = GetUIRoot_T().InverseTransformPoint(uiWorldPos);
            screenPos.x += GetUIRoot_T().rect.width / 2;
            screenPos.y += GetUIRoot_T().rect.height / 2;

            return screenPos;
        }

        public static Vector2 ScreenSize {
            get {
				return new Vector2(instance.UIRoot_T.rect.width,instance.UIRoot_T.rect.height);
            }
        }

		/// <summary>
		/// Returns one coordinate on the axis of dir, offset from this object's world position by
		/// one screen size when isHalf is set and by 1.5 otherwise. Example: width 1280, Left,
		/// isHalf false and x 0 give -1920. Up and Down return a y value, and any other Direction
		/// returns 0.
		/// </summary>
		public static float GetAnimWorldPosition(Direction dir, bool isHalf = false){
			float pos = 0;
			switch (dir) {
			case Direction.Left:
				pos = - ScreenSize.x * (isHalf ? 1f : 1.5f);
				pos += instance.transform.position.x;
				break;
			case Direction.Right:
				pos = ScreenSize.x * (isHalf ? 1f : 1.5f);
				pos += instance.transform.position.x;
				break;
			case Direction.Up:
				pos = ScreenSize.y * (isHalf ? 1f : 1.5f);
				pos += instance.transform.position.y;
				break;
			case Direction.Down:
				pos = - ScreenSize.y * (isHalf ? 1f : 1.5f);
				pos += instance.transform.position.y;
				break;
			}
			return pos;
		}

		/// <summary>
		/// Creates a label only to read the texture of its shared material, then destroys it. From
		/// then on, text_M draws with that texture.
		/// </summary>
		void SetupTextMaterial()
		{
			GameObject label_GO = ZALLALOR_ResourcesController.Create(PrefabID.Label, null);
			text_M.mainTexture = label_GO.GetRenderer().sharedMaterial.mainTexture;
			GameObject.Destroy(label_GO);
		}

		/// <summary>
		/// Each At-layer variant first moves the black sprite to that layer's z and then fades,
		/// passing a and onComplete through unchanged.
		/// </summary>
		public static void FadeInBlackAtStaticLayer(float a = 0.5f, Action onComplete = null)
		{
			instance.black.transform.localPosition = new Vector3(0, 0, staticViewDepth);
			FadeInBlack(a, onComplete);
		}
		public static void FadeInBlackAtPopupLayer(float a = 0.5f, Action onComplete = null)
		{
			instance.black.transform.localPosition = new Vector3(0, 0, popupViewDepth);
			FadeInBlack(a, onComplete);
		}
		public static void FadeInBlackAtDialogLayer(float a = 0.5f, Action onComplete = null)
		{
			instance.black.transform.localPosition = new Vector3(0, 0, dialogDepth);
			FadeInBlack(a, onComplete);
		}

		/// <summary>
		/// Activates the sprite, then tweens its alpha from the current value to a over 0.3 s. If
		/// the alpha already equals a exactly, onComplete runs at once and no tween starts.
		/// </summary>
		static void FadeInBlack(float a = 0.5f, Action onComplete = null)
		{
			if (instance.black.color.a == a)
			{
				if (onComplete != null) onComplete();
				return;
			}
			
			instance.black.gameObject.SetActive(true);
			iTween.ValueTo(instance.black.gameObject, iTween.Hash(
				"from", instance.black.color.a,
				"to", a,
				"time", 0.3f,
				"onupdate", (System.Action<object>)((newVal) => 
				{
					instance.black.color = new Color(1, 1, 1, (float)newVal);
				}),
				"oncomplete", (System.Action<object>)((newVal) => 
					{
						if (onComplete != null) onComplete();
					})
				));
		}

		/// <summary>
		/// Tweens the current alpha down to 0 over 0.3 s. The sprite is deactivated only on
		/// completion, so it stays visible for the whole fade.
		/// </summary>
		public static void FadeOutBlack(Action onComplete = null)
		{
			if (instance.black.color.a == 0)
			{
				if (onComplete != null) onComplete();
				return;
			}
			
			iTween.ValueTo(instance.black.gameObject, iTween.Hash(
				"from", instance.black.color.a,
				"to", (float)0,
				"time", 0.3f,
				"onupdate", (System.Action<object>)((newVal) => 
				{
					instance.black.color = new Color(1, 1, 1, (float)newVal);
				}),
				"oncomplete", (System.Action<object>)((newVal) => 
				{
					instance.black.gameObject.SetActive(false);
					if (onComplete != null) onComplete();
				})
				));
		}

		/// <summary>
		/// DialogLayer fades to full black at dialog depth, and every other GameLayer uses popup
		/// depth. onFadedIn runs while the screen is covered, then the fade-out starts and
		/// onFadedOut runs when it ends.
		/// </summary>
		public static void FadeInOutBlack(GameLayer layer, System.Action onFadedIn = null, System.Action onFadedOut = null)
		{
			if (layer == GameLayer.DialogLayer) {
				FadeInBlackAtDialogLayer(1f, () =>  {
					if (onFadedIn != null)
						onFadedIn();

					FadeOutBlack(onFadedOut);
				});
			} else {
				FadeInBlackAtPopupLayer(1f, () =>  {
					if (onFadedIn != null)
						onFadedIn();

					FadeOutBlack(onFadedOut);
				});
			}

		}

		/// <summary>
		/// Shorthand for a 0.5 s fade with no delay.
		/// </summary>
		public static void FadeInWhite(float a = 0.5f, Action onComplete = null)
		{
			FadeInWhite(a, 0.5f, 0, onComplete);
		}

		/// <summary>
		/// Always places the white sprite at dialog depth. The tween starts from alpha 0 and
		/// reaches a after delay plus time seconds.
		/// </summary>
		public static void FadeInWhite(float a, float time, float delay, Action onComplete = null)
		{
			instance.white.transform.localPosition = new Vector3(0, 0, dialogDepth);

			if (instance.white.color.a == a)
			{
				if (onComplete != null) onComplete();
				return;
			}
			
			instance.white.gameObject.SetActive(true);
			iTween.ValueTo(instance.white.gameObject, iTween.Hash(
				"from", (float)0,
				"to", a,
				"time", time,
				"delay", delay,
				"onupdate", (System.Action<object>)((newVal) => 
					{
						instance.white.color = new Color(1, 1, 1, (float)newVal);
					}),
				"oncomplete", (System.Action<object>)((newVal) => 
					{
						if (onComplete != null) onComplete();
					})
				));
		}

		public static void FadeOutWhite(Action onComplete = null)
		{
			FadeOutWhite(0.5f, 0f, onComplete);
		}

		/// <summary>
		/// delay holds the current alpha before the fade begins. The sprite is deactivated only
		/// once the alpha has reached 0.
		/// </summary>
		public static void FadeOutWhite(float time, float delay, Action onComplete = null)
		{
			if (instance.white.color.a == 0)
			{
				if (onComplete != null) onComplete();
				return;
			}
			
			iTween.ValueTo(instance.white.gameObject, iTween.Hash(
				"from", instance.white.color.a,
				"to", (float)0,
				"time", time,
				"delay", delay,
				"onupdate", (System.Action<object>)((newVal) => 
				{
					instance.white.color = new Color(1, 1, 1, (float)newVal);
				}),
				"oncomplete", (System.Action<object>)((newVal) => 
				{
					instance.white.gameObject.SetActive(false);
					if (onComplete != null) onComplete();
				})
				));
		}

		/// <summary>
		/// Same as the hold overload with a hold of 0, so the fade-out begins as soon as onFadedIn
		/// returns.
		/// </summary>
		public static void FadeInOutWhite(System.Action onFadedIn = null, System.Action onFadedOut = null)
		{
			FadeInOutWhite(0, onFadedIn, onFadedOut);
		}

		/// <summary>
		/// holdWhiteTime becomes the fade-out delay. For example, 1.0 keeps full white for a second
		/// after onFadedIn and then fades over 0.5 s. The fade-in uses the 0.5 s default.
		/// </summary>
		public static void FadeInOutWhite(float holdWhiteTime, System.Action onFadedIn = null, System.Action onFadedOut = null)
		{
			FadeInWhite(1f, () =>  {
				if (onFadedIn != null)
					onFadedIn();

				FadeOutWhite(0.5f, holdWhiteTime, onFadedOut);
			});
		}

		/// <summary>
		/// Handlers accumulate: each call with onTouch adds another subscriber, and all of them
		/// stay until DisableTouchBlock. Passing the same action twice makes it fire twice per tap.
		/// </summary>
		public static void EnableTouchBlock(System.Action onTouch = null)
		{
			instance.touchBlock.gameObject.SetActive(true);
			if(onTouch != null)
			{
				instance.touchBlock.OnTap += onTouch;
			}
		}

		/// <summary>
		/// Clears every tap handler as well as hiding the block.
		/// </summary>
		public static void DisableTouchBlock()
		{
			instance.touchBlock.gameObject.SetActive(false);
			instance.touchBlock.OnTap = null;
		}

        //小工具 讓我可以在下一個 frame 中 call 一個 function
        public static void StartCoroutineAction(Action action)
        {
            instance.StartCoroutine(instance.CoroutineAction(action));
        }
        /// <summary>
        /// Yielding null resumes on the next frame. The coroutine runs on the GameBase object, so
        /// it stops if that object is deactivated or destroyed.
        /// </summary>
        IEnumerator CoroutineAction(Action action)
        {
            yield return null;
            action();
        }

        //小工具 讓我可以在 N 秒後中 call 一個 function
        public static void StartCoroutineAction(Action action, float second)
        {
            instance.StartCoroutine(instance.CoroutineAction(action, second));
        }

        /// <summary>
        /// WaitForSeconds uses scaled time, so a timeScale of 0 postpones the action until time
        /// runs again.
        /// </summary>
        IEnumerator CoroutineAction(Action action, float second)
        {
            yield return new WaitForSeconds(second);
            action();
        }


		/***** Google Analytics ******/
		public enum GoogleAnalyticsEventCategory
		{
			/// <summary>
			/// Only the names reach analytics, because SetGAEvent sends category.ToString(). The
			/// numbers 1 and 101 are never sent.
			/// </summary>
			UserAction = 1,
			BuyGold = 101,
		}
		public enum GoogleAnalyticsScreen
		{
			/// <summary>
			/// Sent as the screen name through ToString by SetGAScreen.
			/// </summary>
			Landing,
			Store,
			Farm,
			Breed,
			GamePlay,
			GamePlayResult,
			Auction,
			Shop,
		}
		public GameObject GoogleAnalyticsPrefab;
		GoogleAnalyticsV4 _googleAnalytics;
		/// <summary>
		/// Created on first use from GoogleAnalyticsPrefab and parented to this object. Unity's
		/// null check also treats a destroyed component as null, so a destroyed tracker is
		/// recreated.
		/// </summary>
		GoogleAnalyticsV4 googleAnalytics
		{
			get {
				if (_googleAnalytics == null)
				{
					_googleAnalytics = Instantiate(GoogleAnalyticsPrefab).GetComponent<GoogleAnalyticsV4>();
					_googleAnalytics.gameObject.transform.parent = transform;
				}
				return _googleAnalytics;
			}
		}
		public void SetGAEvent(GoogleAnalyticsEventCategory category, string action, string lable = null, int value = 0)
		{
			// Any exception while building or logging the event is caught and dropped, so the
			// caller carries on.
			try {
				EventHitBuilder builder = new EventHitBuilder ();
				builder.SetEventCategory (category.ToString ());
				builder.SetEventAction (action);
				// Label and value are attached only when both label and action are non-empty. A
				// value passed without a label is not sent.
				if (!String.IsNullOrEmpty (lable) && !String.IsNullOrEmpty (action)) {
					builder.SetEventLabel (lable);
					builder.SetEventValue ((long)value);
				}
				googleAnalytics.LogEvent (builder);
			} catch(Exception) {
			}
		}
		public void SetGAScreen(GoogleAnalyticsScreen googleAnalyticsScreen)
		{
			googleAnalytics.LogScreen (googleAnalyticsScreen.ToString ());
		}

		/***** UniWebView *****/
		GameObject webviewObj;
		public static void OpenURL(string url)
		{
			instance.OpenUniwebView(url);
		}
		
		public void OpenUniwebView(string url)
		{
			// Only one web view object is kept: any previous one is destroyed before the new one
			// is built.
			if (webviewObj != null) {
				Destroy(webviewObj);
			}
			
			webviewObj = new GameObject("UniWebView Obj");
			webviewObj.transform.parent = this.transform;
			Common.InitGameObject(webviewObj);
			
			UniWebView _webview = webviewObj.AddComponent<UniWebView>();
			_webview.url = url;
			_webview.toolBarShow = true;

			_webview.OnWebViewShouldClose += OnWebViewShouldClose;
			
			_webview.autoShowWhenLoadComplete = true;
			_webview.SetShowSpinnerWhenLoading(true);
			
			_webview.ShowToolBar(true);
			int offset = 80;
			// Reserves an 80-unit top band in UI units, converted to UniWebView screen pixels.
			// With a UI height of 720 and a 1440-pixel screen, insetTop is 160.
			int insetTop = Mathf.FloorToInt(offset * (UniWebViewHelper.screenHeight / ScreenSize.y));
			_webview.insets = new UniWebViewEdgeInsets(insetTop, 0, 0, 0);

			// The popup's close action goes through the same teardown as the web view's own close
			// request.
			ViewController.ShowPopupView(ViewIdentifier.WebView_View, new WebView_View.Parameter {
				onClose = ()=>
				{
					OnWebViewShouldClose(_webview);
				}
			});

			// Loading starts last, after the handlers and insets are set. autoShowWhenLoadComplete
			// shows the view when loading finishes.
			_webview.Load();
		}
		
		/// <summary>
		/// Shared teardown for both close paths. It destroys the object, nulls the field, closes
		/// the popup and returns true so the web view is allowed to close.
		/// </summary>
		private bool OnWebViewShouldClose(UniWebView webView)
		{
			if (webviewObj != null) {
				Destroy (webviewObj);
			}
			webviewObj = null;
			
			ViewController.ClosePopupView(ViewIdentifier.WebView_View);

			return true;
		}
		
	}
}
