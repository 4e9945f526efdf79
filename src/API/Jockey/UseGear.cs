/*
 * Changes a jockey's gear through /jockey/gear/modify and rebuilds userGearUsedDict from the full
 * gear list in the response. onSuccess gets the gear entries now held by the requested jockey, and
 * any error calls onFail.
 */
using System.Collections.Generic;
using Data;
using SimpleJSON;

namespace API.Jockey {
	public class UseGear : APIBase {
		public System.Action<List<int>> onSuccess;
		public System.Action onFail;
		int _jID;
		int _gearID;

		/// <summary>
		/// 為了讓該騎士身上目前使用的裝備可以在這邊取得，包上此層class
		/// </summary>
		public UseGear(int jockeyID, int gearWorldID, System.Action<List<int>> in_onSuccess, System.Action in_onFail) {
			_jID = jockeyID;
			_gearID = gearWorldID;
			onSuccess = in_onSuccess;
			onFail = in_onFail;
			AddParam("jockeyID", jockeyID);
			AddParam("gearID", gearWorldID);
		}

		protected override string GetApiPath() {
			return "/jockey/gear/modify";
		}

		protected override void OnAPICallback(string apiResult) {
			JSONNode responseNode = JSON.Parse(apiResult);

			JSONNode gearNodes = responseNode["gear"];
			List<int> result = new List<int>();

			// The map is cleared and fully rebuilt, so any entry absent from the response is
			// dropped.
			Game.RuntimeData.userGearUsedDict.Clear();
			//回傳的格式為array，第一個參數為 userWorldGearID ,第二個參數為 gearID ,第三個參數為 jockeyID
			for (int i = 0; i < gearNodes.Count; i++) {
				var usedData = gearNodes[i].ToIntArray();
				int userWorldGearID = usedData[0];
				int gearID = usedData[1];
				int jID = usedData[2];

				if (Game.Database.gearDict.ContainsKey(gearID)) {
					// Gear unknown to Game.Database.gearDict is skipped, and a jockey not in
					// hostJockeyDict counts as 0, so neither is stored. For example, [7, 3, 12] is
					// kept only if gear 3 exists and jockey 12 is hosted.
					if (!Game.RuntimeData.hostJockeyDict.ContainsKey(jID))
						jID = 0;
					if (jID > 0) {
						Game.RuntimeData.userGearUsedDict.Add(userWorldGearID, jID);
						if (jID == _jID)
							result.Add(userWorldGearID);
					}
				}
			}
			onSuccess.Invoke(result);
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject) {
			onFail();
		}
	}
}
