/*
 * Submits a MyCard ID and password to /payment/mycard/deposit. The response is handled as in
 * Purchase: returned gold is added to held gold, a prize item replaces the contents of giftList,
 * nonzero new achievement IDs are recorded, and onSuccess gets a Result with the add and bonus
 * amounts. Unlike Purchase, errors are forwarded to onException as a code and message.
 */
using System;
using System.Collections.Generic;
using GameDefine;
using SimpleJSON;
using Data;

namespace API.IAP
{
  public class MyCard : APIBase
  {
    public Action<Result> onSuccess;
    public Action<int, string> onException;
    public string _iosTransactionID = string.Empty;

    public MyCard(string mycardID, string mycardPW, Action<Result> in_onSuccess, Action<int,string> in_onException)
    {
      AddParam("mycardID", mycardID);
      AddParam("mycardPW", mycardPW);
      onSuccess = in_onSuccess;
      onException = in_onException;
    }

    protected override string GetApiPath()
    {
      return "/payment/mycard/deposit";
    }

    protected override void OnAPICallback(string apiResult)
    {
      JSONNode responseNode = JSON.Parse(apiResult);
      int add = responseNode["gold"].AsInt;
      int bonus = responseNode["bonus"].AsInt;
      // The new balance is held gold plus add; bonus is only reported through Result.
      UserControl.UpdateUserCurrency(CurrencyType.gold, add + Game.RuntimeData.user.gold);
      if (responseNode["prize"] != null)
      {
        var itemData = new NewItemData(responseNode["prize"].ToString());
        UserControl.UpdateUserItem(new List<NewItemData>() { itemData });
        Game.RuntimeData.giftList.Clear();
        Game.RuntimeData.giftList.Add(itemData);
      }
      var newAchivement = responseNode["newAchievement"].ToIntArray();
      foreach (var id in newAchivement)
      {
        if (id != 0)
        {
          // Add throws if the ID is already in achievementStatus.
          Game.RuntimeData.user.achievementStatus.Add(id, false);
        }
      }
      Result _result = new Result();
      _result.add = add;
      _result.bonus = bonus;
      onSuccess(_result);
    }

    protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
    {
      // onException is optional, so a null handler is skipped; errorObject is not passed on.
      if (onException != null)
        onException(errorCode, message);
    }
  }
}
