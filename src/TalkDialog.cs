using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TalkDialog : UIComponent {
	RectTransform _base_Rect_T;
	public RectTransform base_Rect_T {
		get {
			if (_base_Rect_T == null) {
				_base_Rect_T = this.GetComponent<RectTransform>();
			}
			return _base_Rect_T;
		}
	}


	public RectTransform root;
	public TextMesh nameLabel;
	public TextMesh contentLabel;
	RectTransform content_Rect_T;

	public Button button;
	public tk2dSprite icon;

	static readonly Dictionary<int, string> iconSpriteNameMap = new Dictionary<int, string>() {
		{ 1, "Secretary_01" },
		{ 2, "Secretary_02" },
		{ 3, "Secretary_03" },
		{ 4, "Secretary_04" },
	};

	/// <summary>
	/// Index of the line currently shown. It starts at 0 and is advanced only by Next.
	/// </summary>
	public int currentIndex = 0;
	List<string> contentList = new List<string>();
	System.Action onComplete;

	/// <summary>
	/// Every call adds two more OnTap handlers, so Setup is meant to run once per instance.
	/// </summary>
	public void Setup(int talkerID, List<string> in_contentList, System.Action in_onComplete) {
		contentList = in_contentList;
		onComplete = in_onComplete;

		content_Rect_T = contentLabel.GetComponent<RectTransform>();
		button.cd_time = 0f;
		button.OnTap += Next;
		button.OnTap += ()=>{
			AudioController.PlaySFX(SFX_ID.UI_Click);
		};

		TextControl.SetText(nameLabel, Translate.T("secretaryName"));
		Play(0);
	}

	/// <summary>
	/// With three lines, taps move the index to 1 and then 2. The third tap reaches 3, which equals
	/// Count, so the dialog closes.
	/// </summary>
	public void Next() {
		currentIndex++;

		if (currentIndex < contentList.Count) {
			Play(currentIndex);
		}
		else {
			ControllerClose();
		}
		
	}

	public void Play(int index) {
		if (index >= 0 && index < contentList.Count) {
			StartCoroutine(SetText(contentList[index]));
		}
	}

	IEnumerator SetText(string str) {
		yield return new WaitForEndOfFrame();//avoid failing to get rect of label before layout.

		// Only the character right after the last '#' is read. "Hello#2" shows "Hello" with
		// Secretary_02, and "A#12" reads 1 and drops "#12". A '#' at the very end is left in the
		// text. A non-digit, as in "Hi#x", still trims the text but keeps the icon.
		int flagIndex = str.LastIndexOf('#');
		int iconIndex = -1;

		if (flagIndex != -1 && flagIndex != str.Length - 1) {
			if (!int.TryParse(str[flagIndex + 1].ToString(), out iconIndex)) {
				iconIndex = -1;
			}
			if (flagIndex != -1) {
				str = str.Remove(flagIndex, str.Length - flagIndex);
			}
		}

		TextControl.SetText(contentLabel, TextControl.WrapText(contentLabel, str, content_Rect_T.rect.width));

		// The digit must be a key of iconSpriteNameMap (1 to 4); any other digit makes the lookup
		// throw.
		if (iconIndex != -1) {
			icon.SetSprite(iconSpriteNameMap[iconIndex]);
		}
	}

	public void ControllerClose() {
		DialogController.CloseTalk(this);
	}

	/// <summary>
	/// Plays the pop-in animation. Unlike EventDialogBase, it has no after-show callback.
	/// </summary>
	public void Show() {
		iTween.ScaleFrom(root.gameObject, iTween.Hash("time", 0.3f, "scale", Vector3.zero, "easetype", iTween.EaseType.easeOutBack));
	}

	/// <summary>
	/// Shrinks the root over 0.2 s, then destroys the dialog and runs onComplete before
	/// OnAfterClose.
	/// </summary>
	public void Close(System.Action OnAfterClose = null) {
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
