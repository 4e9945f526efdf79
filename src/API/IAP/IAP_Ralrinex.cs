/*
 * Reports a store purchase to /purchase/diamond with the token, third-party product ID and gold
 * ID. It then credits the returned gold, grants any prize item and records new achievement IDs.
 * onSuccess receives the gained and bonus amounts. Result, declared at the end, also carries the
 * payload of the MyCard call in this namespace.
 */
using System;
using System.Collections.Generic;
using GameDefine;
using SimpleJSON;
using Data;


namespace API.IAP
{
  public class Purchase : APIBase
  {
    public Action<Result> onSuccess;
    public string _iosTransactionID = string.Empty;

    public Purchase(string token, string thirdPartyProductID, int ID, string iosTransactionID, Action<Result> in_onSuccess)
    {
      AddParam("token", token);
      AddParam("thirdPartyProductId", thirdPartyProductID);
      AddParam("goldId", ID);
      onSuccess = in_onSuccess;
      _iosTransactionID = iosTransactionID;
    }

    protected override string GetApiPath()
    {
      return "/purchase/diamond";
    }

    protected override void OnAPICallback(string apiResult)
    {
      JSONNode responseNode = JSON.Parse(apiResult);
      int add = responseNode["gold"].AsInt;
      int bonus = responseNode["bonus"].AsInt;
      // The value passed is held gold plus add; for example, 120 held and add 30 gives 150. bonus
      // is not added to the balance here.
      UserControl.UpdateUserCurrency(CurrencyType.gold, add + Game.RuntimeData.user.gold);
      if (responseNode["prize"] != null)
      {
        var itemData = new NewItemData(responseNode["prize"].ToString());
        UserControl.UpdateUserItem(new List<NewItemData>() { itemData });
        // giftList is emptied first, so afterwards it holds only this prize.
        Game.RuntimeData.giftList.Clear();
        Game.RuntimeData.giftList.Add(itemData);
      }
      var newAchivement = responseNode["newAchievement"].ToIntArray();
      foreach (var id in newAchivement)
      {
        if (id != 0)
        {
          // Zero IDs are skipped above; Add throws if an ID is already in achievementStatus.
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
    }
  }

  public class Result
  {
    public int add;
    public int bonus;
  }

}
