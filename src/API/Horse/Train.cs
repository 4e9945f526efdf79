/*
 * Trains a horse at a facility and folds the response into runtime state. The returned horse
 * replaces the cached race horse, and new achievement IDs are added with a false status. One
 * action point is spent locally, and any action gift is granted and appended to giftList.
 * onSuccess then gets the horse together with the buff effect value.
 */
using System.Collections.Generic;
using Data;
using SimpleJSON;
using UnityEngine;

namespace API.Horse {
    public class Train : APIBase {
      public class Result {
        public HorseData horseData;
        public int buffEffect;
      }

      public System.Action<Result> onSuccess;

      public Train(int horseID, int facilityID, System.Action<Result> in_onSuccess) {
        onSuccess = in_onSuccess;
        AddParam("horseID", horseID);
        AddParam("facilityID", facilityID);
      }

      protected override string GetApiPath() {
        return "/horse/active/train";
      }

      protected override void OnAPICallback(string apiResult) {
        Result _result = new Result();

        JSONNode responseNode = JSON.Parse(apiResult);

        var horseData = new HorseData(responseNode["horse"].ToString());

        var newAchivement = responseNode["newAchievement"].ToIntArray();
        foreach (var id in newAchivement) {
          // Zero entries are skipped; Add throws if a nonzero ID is already in achievementStatus.
          if (id != 0) {
            Game.RuntimeData.user.achievementStatus.Add(id, false);
          }
        }

        int bEffect = responseNode["buffEffect"].AsInt;

        Game.RuntimeData.raceHorseDict[horseData.ID] = horseData;

        // AP is spent before APEx, and when both are zero neither changes. For example, AP 0 and
        // APEx 2 leaves APEx at 1.
        if (Game.RuntimeData.user.AP > 0)
          Game.RuntimeData.user.AP--;
        else if (Game.RuntimeData.user.APEx > 0)
          Game.RuntimeData.user.APEx--;
        UserControl.UserUpdate(Game.RuntimeData.user);

        if (responseNode["actionGift"] != null) {
          var _actionItem = new NewItemData(responseNode["actionGift"].ToString());
          UserControl.UpdateUserItem(new List<NewItemData>() { _actionItem });
          Game.RuntimeData.giftList.Add(_actionItem);
        }

        _result.horseData = horseData;
        _result.buffEffect = bEffect;
        onSuccess(_result);
      }

      protected override void OnAPICallbackException(int errorCode, string message, object errorObject) {
      }
    }
}
