/*
 * Base for event dialogs. It stores the completion callback, animates the root in and out with
 * iTween, and routes closing through DialogController. Subclasses set onAfterShow to run once the
 * pop-in finishes, and override Setup while calling base.Setup first.
 */
using UnityEngine;

public class EventDialogBase : UIComponent {
	protected RectTransform _base_Rect_T;
	/// <summary>
	/// Looked up once on first access, then cached.
	/// </summary>
	public RectTransform base_Rect_T {
		get {
			if (_base_Rect_T == null) {
				_base_Rect_T = this.GetComponent<RectTransform>();
			}
			return _base_Rect_T;
		}
	}

	public RectTransform root;

	protected System.Action onAfterShow;
	protected System.Action onComplete;

	public virtual void Setup(object obj, System.Action in_onComplete) {
		onComplete = in_onComplete;
	}

	public virtual void ControllerClose() {
		DialogController.CloseEvent(this);
	}

	/// <summary>
	/// Scales root up from zero over 0.3 s with easeOutBack, then runs onAfterShow if one was set.
	/// </summary>
	public virtual void Show() {
		iTween.ScaleFrom(root.gameObject, iTween.Hash("time", 0.3f, "scale", Vector3.zero, "easetype", iTween.EaseType.easeOutBack, "oncomplete", (System.Action<object>)((newVal) => {
			if (onAfterShow != null) {
				onAfterShow();
			}

		})));
	}

	/// <summary>
	/// Scales root down to zero over 0.2 s, then destroys the object and runs onComplete before
	/// OnAfterClose. Unity defers Destroy to the end of the frame, so both callbacks still run.
	/// </summary>
	public virtual void Close(System.Action OnAfterClose = null) {
		iTween.ScaleTo(root.gameObject, iTween.Hash("time", 0.2f, "scale", Vector3.zero, "oncomplete", (System.Action<object>)((newVal) => {
			Destroy(gameObject);
			if (onComplete != null) {
				onComplete();
			}
			if (OnAfterClose != null) {
				OnAfterClose();
			}
		})));
	}
}
