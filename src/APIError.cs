using System;
/// <summary>
/// API error code.
/// </summary>
public enum APIError{//PostParam値
	not_enough_space = 32,
}

public class APIDialog{
	/// <summary>
	/// Gets the error dialog setting.
	/// </summary>
	/// <returns>The error dialog setting.</returns>
	/// <param name="error">Error.</param>
	public static DialogSetting GetErrorDialogSetting(APIError error, Action onClose = null){
		DialogSetting dialog = null;
		// Errors other than not_enough_space return null, so callers must check before showing the
		// dialog.
		switch (error) {
		case APIError.not_enough_space:
			dialog = new DialogSetting (Translate.T("error.32"), Translate.T ("keyword.ok"), onClose);// 収容数を超えました。
			break;
		}
		return dialog;
	}
}
