/*
 * Claims a mail reward through /mail/reward/claim. The mail is removed locally as an item mail,
 * the returned reward item is granted and nonzero new achievement IDs are recorded. onSuccess runs
 * last.
 */
using Data;
using SimpleJSON;

namespace API.Mail
{
    public class Claim : APIBase
    {
        public System.Action onSuccess;
        int _ID; // _ID描述可領獎的項目的目前流水號碼
        int _specialID;

        public Claim(int rewardID, int specialID, System.Action in_onSuccess)
        {
            _ID = rewardID;
            _specialID = specialID;

            onSuccess = in_onSuccess;
            AddParam("rewardID", rewardID);
            AddParam("specialValue", specialID);
        }

        protected override string GetApiPath()
        {
            return "/mail/reward/claim";
        }

        protected override void OnAPICallback(string apiResult)
        {
			// Deletion uses both the reward ID and the special value that were sent, and it runs
			// before the response is parsed.
			UserControl.DeleteMail(_ID, _specialID, MailType.item);

            JSONNode responseNode = JSON.Parse(apiResult);
            NewItemData itemData = new NewItemData(responseNode["reward"].ToString());

            UserControl.UpdateUserItem(new System.Collections.Generic.List<NewItemData>() { itemData });

			var newAchivement = responseNode["newAchievement"].ToIntArray();
            foreach (var id in newAchivement)
            {
                if (id != 0)
                {
                    // Add throws if the ID is already in achievementStatus.
                    Game.RuntimeData.user.achievementStatus.Add(id, false);
                }
            }
			onSuccess.Invoke();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
