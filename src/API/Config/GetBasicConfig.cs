/*
 * Requests the basic configuration, sending the app version code, and always passes the reply's
 * config section to Game.Config.UpdateConfig. Unless the caller asked for config only, it also
 * fills shared Database and RuntimeData collections: race gallery lists, login bonus items,
 * achievements, purchase entries for the running platform and jockey silks. These collections are
 * appended to without being cleared first, so a second full call adds the same entries again.
 * onSuccess runs after all of this in both modes.
 */
using UnityEngine;
using SimpleJSON;
using Data;

namespace API.Config
{
	public class GetBasicConfig : APIBase
	{
		public System.Action onSuccess;
        /// <summary>
        /// When true, only Game.Config is refreshed and none of the collections below are touched.
        /// </summary>
        private bool configOnly;

        public GetBasicConfig(bool updateConfigOnly, System.Action in_onSuccess)
        {
            this.configOnly = updateConfigOnly;
            this.onSuccess = in_onSuccess;
            AddParam("appVersion", Game.Config.versionCode);
        }
		
		protected override string GetApiPath()
        {
			return "/config/basic/get";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);
			Game.Config.UpdateConfig(data["config"].ToString());

            if (!configOnly)
            {
                // galary
                JSONNode g1GalaryList = data["g1Galary"];
                for (int i = 0; i < g1GalaryList.Count; i++)
                {
                    Game.Database.instance._g1GalaryList.Add(new RaceGalaryData(g1GalaryList[i].ToString()));
                }

                JSONNode g2GalaryList = data["g2Galary"];
                for (int i = 0; i < g2GalaryList.Count; i++)
                {
                    Game.Database.instance._g2GalaryList.Add(new RaceGalaryData(g2GalaryList[i].ToString()));
                }

                JSONNode g3GalaryList = data["g3Galary"];
                for (int i = 0; i < g3GalaryList.Count; i++)
                {
                    Game.Database.instance._g3GalaryList.Add(new RaceGalaryData(g3GalaryList[i].ToString()));
                }

                JSONNode newGalaryList = data["newGalary"];
                for (int i = 0; i < newGalaryList.Count; i++)
                {
                    Game.Database.instance._newGalaryList.Add(new RaceGalaryData(newGalaryList[i].ToString()));
                }

                JSONNode openGalaryList = data["openGalary"];
                for (int i = 0; i < openGalaryList.Count; i++)
                {
                    Game.Database.instance._openGalaryList.Add(new RaceGalaryData(openGalaryList[i].ToString()));
                }

                //login item
                JSONNode loginItem = data["loginBonus"];
                for (int i = 0; i < loginItem.Count; i++)
                {
                    Game.RuntimeData.dailyLoginItem.Add(new NewItemData(loginItem[i].ToString()));
                }

                //achievement
                JSONNode achievement = data["achievement"];
                for (int i = 0; i < achievement.Count; i++)
                {
                    // Each achievement entry is an integer array of achievement ID, reward item
                    // type, item ID and item quantity. Index 0 picks the database template, whose
                    // Clone() receives the other three; for example, [5,2,10,1] yields a clone of
                    // template 5 with type 2, item 10, quantity 1.
                    JSONNode itemNode = JSON.Parse(achievement[i].ToString());
                    int[] ints = itemNode.ToIntArray();

                    AchievementData achievementData = Game.Database.achievementDict[ints[0]].Clone();
                    achievementData.rewardItemtype = ints[1];
                    achievementData.itemID = ints[2];
                    achievementData.itemQty = ints[3];
                    Game.RuntimeData.achievementDict.Add(achievementData.ID, achievementData);
                }

                JSONNode iosIAP = data["purchase"];
                for (int i = 0; i < iosIAP.Count; i++)
                {
                    IAPData IAP = new IAPData(iosIAP[i].ToString());
                    // Only entries whose platformType equals the running platform are kept, so
                    // iapGoldList holds just this platform's purchases.
                    if (Game.Config.Platform == IAP.platformType)
                        Game.RuntimeData.iapGoldList.Add(IAP);
                }

                JSONNode silk = data["silk"];
                for (int i = 0; i < silk.Count; i++)
                {
                    JockeySilkData jockeySilk = new JockeySilkData(silk[i].ToString());
                    // Silks are stored under their own ID, so later lookups go by silk ID rather
                    // than by position in the reply.
                    Game.RuntimeData.jockeySilkDict.Add(jockeySilk.ID, jockeySilk);
                }
            }

			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
