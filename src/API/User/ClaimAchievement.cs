/*
 * Claims an achievement reward. On success it applies the single "prize" item, registers each
 * newly opened achievement as unclaimed, then marks the claimed one through
 * UserControl.ClaimAchievement.
 */
using System;
using SimpleJSON;
using System.Collections.Generic;
namespace API.User
{
	/// <summary>
	/// 実績クレイム.
	/// </summary>
    public class ClaimAchievement : APIBase
    {
        /// <summary>
        /// 正常完了処理.
        /// </summary>
        public Action onSuccess;
        private int _achievementID;

        /// <summary>
        /// Initializes a new instance of the <see cref="API.User.ClaimAchievement"/> class.
        /// </summary>
        /// <param name="achievementID">実績ID.</param>
        /// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
        public ClaimAchievement(int achievementID, Action in_onSuccess)
        {
            this._achievementID = achievementID;
            AddParam("achievementID", achievementID);
            this.onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/user/achievement/claim";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // JSONパース
            JSONNode jsonNodes = JSON.Parse(apiResult);

            // アイテム反映
            List<NewItemData> items = new List<NewItemData>();
            var newItemPrize = jsonNodes["prize"];
            // "prize" is one object, wrapped into a one-element list because UpdateUserItem takes
            // a list.
            items.Add(new NewItemData(newItemPrize.ToString()));
            UserControl.UpdateUserItem(items);

            // 新しい実績開放
            int[] newAchievement = jsonNodes["newAchievement"].ToIntArray();
            foreach (var ach in newAchievement)
            {
                // Zero entries are skipped, so a reply of [0] opens nothing and [0, 12] adds only
                // 12, with status false.
                if (ach != 0)
                {
                    Game.RuntimeData.user.achievementStatus.Add(ach, false);
                }
            }

            // 領収した実績を更新
            UserControl.ClaimAchievement(_achievementID);

            // Runs after both the item and the achievement updates.
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
		}
    }
}
