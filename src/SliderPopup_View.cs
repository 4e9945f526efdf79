/*
 * Popup that lets the user pick a number between a minimum and a maximum with a horizontal slider.
 * Setup reads a Parameter, fixes the range and step count, wires OK and an optional back button,
 * and starts the slider at position 0. Each slider move maps the 0 to 1 position onto the range
 * and shows the value. OK hands the last value to onOK and closes the popup unless autoClose is
 * false.
 */
using UnityEngine;
using System;

public class SliderPopup_View : View
{
	public class Parameter
	{
		public string title;
		public Action<float> onOK;
		public Action onBack;
		public Action afterPopup;
		/// <summary>
		/// When true, the bounds and every picked value are floored to whole numbers.
		/// </summary>
		public bool isInt = true;
		public float min = -1;
		public float max = -1;
		public bool autoClose = true;
		public bool haveBackButton = true;
	}

	public UIComponent root;
	
	public TextMesh titleLabel;

	public UISlider slider;
	public TextMesh minLabel;
	public TextMesh maxLabel;
	public TextMesh usedLabel;

	public UIButton okButton;
	public UIButton backButton;

	private bool isInt;
	private float min;
	private float max;
	private float currentValue;
	public Action<float> onOK;
	public Action onBack;
	public Action afterPop;

	Parameter param;

	public override void Setup(object obj = null)
	{
		param = (Parameter)obj;
		TextControl.SetText(titleLabel, param.title);

		isInt = param.isInt;
		if(isInt)
		{
			// Integer mode floors both bounds, e.g. a max of 7.9 becomes 7.
			max = Mathf.FloorToInt(param.max);
			min = Mathf.FloorToInt(param.min);
		}
		else
		{
			max = param.max;
			min = param.min;
		}

		TextControl.SetText(minLabel, "" + min);
		TextControl.SetText(maxLabel, "" + max);
		currentValue = 0;
		TextControl.SetText(usedLabel, "" + currentValue);

		// Integer mode uses the width of the range less one: min 0 and max 10 give midStep 9.
		// Float mode always uses 49.
		if(isInt)
			slider.midStep = (int)(max - min) - 1;
		else
			slider.midStep = 49;

		slider.Setup(onUpdate, DirectionAxis.Horizontal);
		slider.MoveTo(0);
		// Called directly so usedLabel shows min at once; position 0 maps to min, not to the 0 set
		// above.
		onUpdate(0);

		onOK = param.onOK;
		onBack = param.onBack;
		afterPop = param.afterPopup;
		okButton.Setup(_Confirm, Translate.T("keyword.ok"));

		if(param.haveBackButton)
		{
			backButton.Setup(() =>
			{
				// Closes the popup first, then runs onBack if it is set.
				ViewController.ClosePopupView(viewIdentifier);
				if(onBack != null)
					onBack();
			}, Translate.T("keyword.back"));
		}
		else
		{
			backButton.gameObject.SetActive(false);
			// With no back button, the OK button is moved to local x 0.
			okButton.transform.SetLocalX(0);
		}
	}

	void onUpdate(float t)
	{
		if(isInt)
			currentValue = Mathf.FloorToInt(Mathf.Lerp(min, max, t));
		else
			currentValue = Mathf.Lerp(min, max, t);

		TextControl.SetText(usedLabel, "" + currentValue);
	}

	void _Confirm()
	{
		// onOK runs before the close, and the popup stays open when autoClose is false.
		if(onOK != null)
			onOK(currentValue);

		if(param.autoClose)
			ViewController.ClosePopupView(viewIdentifier);
	}

	public override void Show(Action onComplete = null)
	{
		root.ScaleIn(onComplete);
	}

	public override void AfterShow()
	{
		if(afterPop != null)
			afterPop();
	}

	public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		root.ScaleOut(onComplete);
	}
}
