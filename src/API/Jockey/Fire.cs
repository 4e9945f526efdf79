/*
 * Fires a jockey through /jockey/fire. It then unequips every gear entry mapped to that jockey in
 * userGearUsedDict and removes the jockey from hostJockeyDict before invoking onSuccess.
 */
using System.Collections.Generic;
using SimpleJSON;

namespace API.Jockey {
  public class Fire : APIBase {
    public System.Action onSuccess;
    private int jID;

    public Fire(int jockeyID, System.Action in_onSuccess) {
      jID = jockeyID;
      onSuccess = in_onSuccess;
      AddParam("jockeyID", jockeyID);
    }

    protected override string GetApiPath() {
      return "/jockey/fire";
    }

    protected override void OnAPICallback(string apiResult) {
      // Matching keys are collected before any EditGear call, so userGearUsedDict is not being
      // enumerated if EditGear changes it.
      List<int> keys = new List<int>();
      foreach (var pair in Game.RuntimeData.userGearUsedDict) {
        if (pair.Value == jID) {
          keys.Add(pair.Key);
        }
      }
      foreach (var key in keys) {
        UserControl.EditGear(key, 0);
      }
      Game.RuntimeData.hostJockeyDict.Remove(jID);
      onSuccess.Invoke();
    }

    protected override void OnAPICallbackException(int errorCode, string message, object errorObject) {
    }
  }
}
