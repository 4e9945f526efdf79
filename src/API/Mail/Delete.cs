/*
 * Deletes a mail through /mail/delete. On success it removes the mail locally as a text mail with
 * special value 0, then invokes onSuccess.
 */
using SimpleJSON;

namespace API.Mail {
	public class Delete : APIBase {
		public System.Action onSuccess;
		int _ID;
		public Delete(int mailID, System.Action in_onSuccess) {			
			_ID = mailID;
			AddParam("mailID", mailID);
			onSuccess = in_onSuccess;
		}

		protected override string GetApiPath() {
			return "/mail/delete";
		}

		protected override void OnAPICallback(string apiResult) {
			UserControl.DeleteMail(_ID, 0, MailType.text);
			onSuccess.Invoke();
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject) {
		}
	}
}
