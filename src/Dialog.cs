using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// The dialog DialogController shows for a DialogSetting: title, content, a scroll text, display
/// objects and a row of buttons, laid out top to bottom in a frame of setting.width. A button
/// runs its action first, then closes the dialog when its buttonAutoClose is set.
/// </summary>
public class Dialog : UIComponent
{
	private const float padding = 30f;
	private const float gap = 20f;
	private const float buttonHeight = 70f;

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

	/// <summary>
	/// Full-screen dim behind the frame; it swallows the touches meant for what lies behind.
	/// </summary>
	public Button bgBlocker;
	public tk2dSlicedSprite frame;
	public GameObject innerBG;

	public TextMesh titleLabel;
	public TextMesh contentLabel;

	/// <summary>
	/// Template of the buttons; one copy is made for each ButtonSetting, named button0, button1...
	/// </summary>
	public UIButton buttonTemplate;
	public UIButton closeButton;

	public DialogSetting setting;

	private List<UIButton> buttonList = new List<UIButton>();
	private float frameHeight;

	public void Setup(DialogSetting s)
	{
		setting = s;
		float frameWidth = s.width;
		float innerWidth = frameWidth - padding * 2f;

		// Texts
		bool hasTitle = !string.IsNullOrEmpty(s.title);
		titleLabel.gameObject.SetActive(hasTitle);
		TextControl.SetText(titleLabel, hasTitle ? TextControl.WrapText(titleLabel, s.title, innerWidth) : string.Empty);

		bool hasContent = !string.IsNullOrEmpty(s.content);
		contentLabel.gameObject.SetActive(hasContent);
		if (s.textSize > 0f)
		{
			contentLabel.characterSize = s.textSize;
		}
		TextControl.SetText(contentLabel, hasContent ? TextControl.WrapText(contentLabel, s.content, innerWidth) : string.Empty);

		// Body: the scroll text, then the display objects
		List<UIComponent> bodyList = new List<UIComponent>();
		if (!string.IsNullOrEmpty(s.scrollText))
		{
			UIScrollText scrollText = ZALLALOR_ResourcesController.Create<UIScrollText>(PrefabID.UIScrollText);
			scrollText.Setup(s.scrollText);
			bodyList.Add(scrollText);
		}
		if (s.displayObjList != null)
		{
			bodyList.AddRange(s.displayObjList);
		}
		foreach (UIComponent ui in bodyList)
		{
			ui.transform.SetParent(root, false);
		}

		// Buttons
		buttonTemplate.gameObject.SetActive(false);
		for (int i = 0; i < s.buttons.Count; i++)
		{
			DialogSetting.ButtonSetting buttonSetting = s.buttons[i];
			UIButton button = ResourcesController.Create<UIButton>(buttonTemplate.gameObject, root);
			button.name = "button" + i;
			button.gameObject.SetActive(true);
			button.Setup(() => OnButton(buttonSetting), buttonSetting.title);
			buttonList.Add(button);
		}

		closeButton.gameObject.SetActive(s.haveCloseButton);
		if (s.haveCloseButton)
		{
			closeButton.Setup(() => DialogController.Close(this));
		}

		// Backgrounds
		bgBlocker.gameObject.SetActive(s.enableBG);
		bgBlocker.isBlocker = true;
		if (s.enableBG)
		{
			Vector2 screen = GameBase.ScreenSize;
			bgBlocker.Collider.size = new Vector3(screen.x, screen.y, 1f);
			// Behind the frame and its buttons.
			bgBlocker.transform.localPosition = new Vector3(0f, 0f, 1f);
		}
		if (innerBG != null)
		{
			innerBG.SetActive(s.enableInnerBG);
		}

		Layout(frameWidth, bodyList, hasTitle, hasContent);
	}

	/// <summary>
	/// Stacks title, content, body and the button row from the top of the frame, centred, and
	/// sizes the frame around them.
	/// </summary>
	private void Layout(float frameWidth, List<UIComponent> bodyList, bool hasTitle, bool hasContent)
	{
		List<float> heights = new List<float>();
		if (hasTitle)
			heights.Add(TextControl.GetSize(titleLabel).y);
		if (hasContent)
			heights.Add(TextControl.GetSize(contentLabel).y);
		foreach (UIComponent ui in bodyList)
			heights.Add(ui.height);
		if (buttonList.Count > 0)
			heights.Add(buttonHeight);

		frameHeight = padding * 2f;
		for (int i = 0; i < heights.Count; i++)
		{
			frameHeight += heights[i] + (i > 0 ? gap : 0f);
		}

		width = frameWidth;
		height = frameHeight;
		if (frame != null)
		{
			frame.dimensions = new Vector2(frameWidth, frameHeight);
		}

		float y = frameHeight / 2f - padding;
		int index = 0;
		if (hasTitle)
		{
			titleLabel.transform.localPosition = new Vector3(0f, y - heights[index] / 2f, -1f);
			y -= heights[index++] + gap;
		}
		if (hasContent)
		{
			contentLabel.transform.localPosition = new Vector3(0f, y - heights[index] / 2f, -1f);
			y -= heights[index++] + gap;
		}
		foreach (UIComponent ui in bodyList)
		{
			ui.transform.localPosition = new Vector3(0f, y - heights[index] / 2f, -1f);
			y -= heights[index++] + gap;
		}
		if (buttonList.Count > 0)
		{
			// Buttons share the row equally, first button on the left.
			float slot = frameWidth / buttonList.Count;
			for (int i = 0; i < buttonList.Count; i++)
			{
				buttonList[i].transform.localPosition = new Vector3(-frameWidth / 2f + slot * (i + 0.5f), y - buttonHeight / 2f, -1f);
			}
		}

		closeButton.transform.localPosition = new Vector3(frameWidth / 2f - padding, frameHeight / 2f - padding, -2f);
	}

	private void OnButton(DialogSetting.ButtonSetting buttonSetting)
	{
		if (buttonSetting.action != null)
		{
			buttonSetting.action();
		}
		if (buttonSetting.buttonAutoClose)
		{
			DialogController.Close(this);
		}
	}

	public void Show()
	{
		iTween.Stop(root.gameObject);
		root.localScale = Vector3.one;
		iTween.ScaleFrom(root.gameObject, iTween.Hash("time", 0.3f, "scale", Vector3.zero, "easetype", iTween.EaseType.easeOutBack));
	}

	/// <summary>
	/// Shows the frame with its top edge near the top of the screen instead of centred.
	/// </summary>
	public void ShowAlignTop()
	{
		root.SetLocalY(GameBase.ScreenSize.y / 2f - padding - frameHeight / 2f);
		Show();
	}

	/// <summary>
	/// Scales out, then destroys the dialog, then calls onAfterClose. Its buttons stop taking
	/// touches at once.
	/// </summary>
	public void Close(System.Action onAfterClose = null)
	{
		foreach (UIButton button in buttonList)
		{
			button.button.Deactivate();
		}
		closeButton.button.Deactivate();

		iTween.Stop(root.gameObject);
		iTween.ScaleTo(root.gameObject, iTween.Hash("time", 0.2f, "scale", Vector3.zero, "oncomplete", (System.Action<object>)((newVal) => {
			Destroy(gameObject);
			if (onAfterClose != null) {
				onAfterClose();
			}
		})));
	}

	/// <summary>
	/// The same scale-out, but the dialog stays for a later Show.
	/// </summary>
	public void Close_KeepAlive(System.Action onComplete)
	{
		iTween.Stop(root.gameObject);
		iTween.ScaleTo(root.gameObject, iTween.Hash("time", 0.2f, "scale", Vector3.zero, "oncomplete", (System.Action<object>)((newVal) => {
			if (onComplete != null) {
				onComplete();
			}
		})));
	}
}
