/*
 * Shows the result of a race event: the event title, the points earned and the new total, with an
 * OK button that closes the dialog through EventDialogBase.ControllerClose.
 */
using UnityEngine;
using Data;

public class EventDialog : EventDialogBase {

	public TextMesh titleLabel;
	public UIScrollText contentLabel;

	string title;
	string content;
	
	public UIButton button;
	Parameter param;
	RaceEventEP data;

	public class Parameter {
		public RaceEventEP data;

	}

	/// <summary>
	/// obj must be an EventDialog.Parameter, or the cast throws. Its RaceEventEP supplies the
	/// title, EP and totalEP.
	/// </summary>
	public override void Setup(object obj, System.Action in_onComplete) {
		base.Setup(obj, in_onComplete);
		param = (Parameter)obj;
		data = param.data;

		title = data.eventTitle;
		// The two translated lines are separated by a blank line and laid out by the scroll text
		// at a width of 340.
		content = Translate.T("dialog.event.PointEarn", "@num", data.EP) + "\n\n" + Translate.T("dialog.event.TotalPoint", "@num", data.totalEP);

		onComplete = in_onComplete;

		TextControl.SetText(titleLabel, title);
		contentLabel.Setup(content, 340f, false);

		button.Setup(ControllerClose, Translate.T("keyword.ok"));
	}
}
