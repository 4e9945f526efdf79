/*
 * Logs in with the stored uid, secret and account credentials plus a JSON device description. On
 * success it assigns Game.RuntimeData.user first. If that user is not set up, it calls onNotReady
 * and stops. Otherwise it fills runtime state from the reply in a fixed order: items, horses, host
 * jockeys, then gear, which checks host jockeys, then mail, ad-hoc banners, counters,
 * announcements, images and events. onSuccess runs last. Several sections add to existing runtime
 * collections without clearing them first.
 */
using System;
using SimpleJSON;
using System.Linq;
using System.Collections.Generic;
using Data;
using UnityEngine;

namespace API.User
{
    /// <summary>
    /// ログイン.
    /// </summary>
    public class Login : APIBase
    {
        /// <summary>
        /// 正常完了処理.
        /// </summary>
        public Action<Result> onSuccess;
        /// <summary>
        /// Receives positive server error codes cast to ErrorCode.
        /// </summary>
        public Action<ErrorCode> onFail;
		public Action<Result> onNotReady;


        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
		/// <param name="in_onFail">異常終了時に呼ばれる.</param>
		/// <param name="in_onNotReady">NG終了時に呼ばれる.</param>
		public Login(Action<Result> in_onSuccess, Action<ErrorCode>  in_onFail, Action<Result> in_onNotReady)
        {
			this.onSuccess = in_onSuccess;
			this.onFail = in_onFail;
            this.onNotReady = in_onNotReady;
			AccountData user = new AccountData();
			AddParam("uid", user.uid);
			AddParam("secret", user.secret);
			AddParam("account", user.accName);
			AddParam("password", user.accPwd);
			AddParam("appVersion", Game.Config.versionCode);
			// Device details are collected into one JSON object and sent as a single string
			// parameter, "deviceInfo".
			JSONClass dclass = new JSONClass();

			//OS
			dclass.Add("operatingSystem", SystemInfo.operatingSystem);
			//端末名
			dclass.Add("deviceModel", SystemInfo.deviceModel);
			//デバイスタイプ
			dclass.Add("deviceType", SystemInfo.deviceType.ToString());
			//総メモリ
			dclass.Add("deviceMemory", SystemInfo.systemMemorySize.ToString());
			//言語
			dclass.Add("language", Application.systemLanguage.ToString());
			// MyCardログインかどうか.
			int isMyCard = 0;
			// Always sent as "0" here.
			dclass.Add ("isMyCard", isMyCard.ToString() );

			//ディクショナリ貼り付け
			AddParam("deviceInfo",dclass.ToString());
		}

        protected override string GetApiPath()
        {
            return "/user/login";
        }

        protected override void OnAPICallback(string apiResult)
        {
			Result result = new Result ();

			// JSONパース
			JSONNode jsonNodes = JSON.Parse(apiResult);

			// ユーザーデータ取得
			result.user = new Data.User (jsonNodes["user"].ToString());
			// isReady mirrors user.isSetUp and decides between onNotReady and the full load.
			result.isReady = result.user.isSetUp;

			// Assigned before the readiness check, so the runtime user is set on both the
			// onNotReady and onSuccess paths.
			Game.RuntimeData.user = result.user;

			result.session = result.user.session;	// Session

			// ユーザーが初期化されていない場合、終了.
			if( !result.isReady ){
				onNotReady (result);
				return;
			}

			/// Food
			foreach (var foodPair in result.user.foodDict) {
				// Food needs a positive count and a database entry. Consumables and accessories
				// below only need the entry, so their zero counts are kept.
				if (foodPair.Value > 0 && Game.Database.foodDict.ContainsKey(foodPair.Key)) {
					// Cloned so setting the per-user count leaves the database template unchanged.
					var food = Game.Database.foodDict [foodPair.Key].Clone ();
					food.count = foodPair.Value;
					Game.RuntimeData.userfoodDict.Add (foodPair.Key, food);
				}
			}

			/// ConsumableItem
			foreach (var pair in result.user.consumableItemDict) {
				if (Game.Database.consumableItemDict.ContainsKey(pair.Key)) {
					var item = Game.Database.consumableItemDict [pair.Key].Clone ();
					item.count = pair.Value;
					Game.RuntimeData.userConsumableItemDict.Add (pair.Key, item);
				}
			}

			/// Accessory
			foreach (var pair in result.user.accessoryDict) {
				if (Game.Database.accessoryDict.ContainsKey(pair.Key)) {
					var item = Game.Database.accessoryDict [pair.Key].Clone ();
					item.count = pair.Value;
					Game.RuntimeData.userAccessoryDict.Add (pair.Key, item);
				}
			}

			/// HorseCard
			Game.RuntimeData.RenewHorseCardList ();

			// ログイン回数
			Game.RuntimeData.firstLogin = jsonNodes["firstLogin"].AsBool;
			Game.RuntimeData.keepLogin = jsonNodes["keepLogin"].AsInt;

			// 馬データ取得
			JSONNode raceHorseData = jsonNodes["raceHorse"];
			Dictionary<int , HorseData > raceHorseDict = new Dictionary<int, HorseData> ();
			for (int i = 0; i < raceHorseData.Count; i++) {
				HorseData data = new HorseData (raceHorseData [i].ToString ());
				// Keyed by HorseData.ID; a duplicate ID in the reply makes Dictionary.Add throw.
				// Each horse group gets a new dictionary that replaces the runtime one.
				raceHorseDict.Add (data.ID, data);
			}
			Game.RuntimeData.raceHorseDict = raceHorseDict;

			JSONNode breedHorseData = jsonNodes["mareHorse"];
			Dictionary<int , HorseData > breedHorseDict = new Dictionary<int, HorseData> ();
			for (int i = 0; i < breedHorseData.Count; i++) {
				HorseData data = new HorseData (breedHorseData [i].ToString());
				breedHorseDict.Add (data.ID, data);
			}
			Game.RuntimeData.breedHorseDict = breedHorseDict;

			JSONNode youngHorseData = jsonNodes["yearlingHorse"];
			Dictionary<int , HorseData > youngHorseDict = new Dictionary<int, HorseData> ();
			for (int i = 0; i < youngHorseData.Count; i++) {
				HorseData data = new HorseData (youngHorseData [i].ToString());
				youngHorseDict.Add (data.ID, data);
			}
			Game.RuntimeData.childHorseDict = youngHorseDict;

			/// 自分側ジョッキー追加
			JSONNode jsonJockeyNodes = jsonNodes["jockey"];
			Dictionary<int, HostJockeyData> hostJockeyDict = new Dictionary<int, HostJockeyData>();
			for (int i = 0;i<jsonJockeyNodes.Count;i++)
			{
				HostJockeyData data = new HostJockeyData(jsonJockeyNodes[i].ToString());
				hostJockeyDict.Add(data.ID, data);
			}
			// Must be assigned before the gear loop, which checks jockey IDs against it.
			Game.RuntimeData.hostJockeyDict = hostJockeyDict;

			/// ジョッキー一覧取得
			foreach (var pair in Game.Database.jockeyDict) {
				// Guest jockeys are cloned from the whole database, independent of the reply.
				Game.RuntimeData.guestJockeyDict.Add (pair.Key, pair.Value.Clone ());
			}

			// 取得したアイテム
			List<Data.ConsumableItemData> gearList = new List<Data.ConsumableItemData> ();
			JSONNode getJsonGermNodes = jsonNodes["gear"];
			for (int i = 0; i < getJsonGermNodes.Count; i++) {
				// Each gear entry is [worldID, gearID, jockeyID]. For [120, 7, 3], gear 7 is
				// cloned with worldID 120; if host jockey 3 exists, 120 maps to 3 in
				// userGearUsedDict, otherwise the gear counts as unequipped. Gear IDs missing from
				// the database are skipped entirely.
				var table = getJsonGermNodes [i].ToIntArray ();
				var worldID = table [0];
				var gearID = table [1];
				var jockeyID = table [2];
				if (Game.Database.gearDict.ContainsKey (gearID)) {
					var gear = Game.Database.gearDict [gearID].Clone ();
					gear.worldID = worldID;
					gearList.Add (gear);
					if (!Game.RuntimeData.hostJockeyDict.ContainsKey(jockeyID)) {
						jockeyID = 0;
					}
					if (jockeyID != 0) {
						Game.RuntimeData.userGearUsedDict.Add (worldID, jockeyID);
					}
				}
			}
			// Gear is inserted into userGearDict, keyed by worldID, in ascending template ID
			// order.
			gearList = gearList.OrderBy (gear => gear.ID).ToList ();
			foreach (var gear in gearList) {
				Game.RuntimeData.userGearDict.Add (gear.worldID, gear);
			}

			/// メールデータ
			JSONNode jsonMailNodes = jsonNodes["mailBox"];
			List<MailData> getMailList = new List<MailData> ();
			List<MailData> getRewardList = new List<MailData> ();
			for(int i = 0;i<jsonMailNodes.Count;i++){
				var mail = new MailData (jsonMailNodes [i].ToString ());
				// Only text and item mails are kept; any other type is dropped.
				if (mail.mailType == MailType.text) {
					getMailList.Add (mail);
				} else if (mail.mailType == MailType.item) {
					getRewardList.Add (mail);
				}
			}
			// Both lists are ordered newest first by createTime.
			Game.RuntimeData.mailList = getMailList.OrderByDescending (mail => mail.createTime).ToList ();
			Game.RuntimeData.mailRewardList = getRewardList.OrderByDescending (mail => mail.createTime).ToList ();

			// アドホック
			JSONNode adhocInfo = jsonNodes ["adHoc"];
			for (int i = 0; i < adhocInfo.Count; ++i) {
				var adhoc = new AdHocData (adhocInfo [i].ToString());
				Game.RuntimeData.adhocList.Add (adhoc);
			}

			// データ更新用カウンター
			Game.RuntimeData.dailyUpdateCounter = jsonNodes ["dailyUpdateCounter"].AsInt;
			// The counter is added to the current timestamp: with a timestamp of 1000 and a
			// counter of 3600 the stored value is 4600.
			Game.RuntimeData.dailyUpdateTimeStamp = (int)Common.timestamp + Game.RuntimeData.dailyUpdateCounter;

			// お知らせ
			JSONNode announceInfo = jsonNodes ["announcement"];
			for (int i = 0; i < announceInfo.Count; ++i) {
				var anno = new AnnouncementData (announceInfo [i].ToString());
				Game.RuntimeData.announcementList.Add (anno);
			}

			// URL画像まとめ
			JSONNode imageInfo = jsonNodes ["images"];
			// Lottery and shop banners are single URL pairs. Event banners pair eventURL[j] with
			// eActionURL[j] by index, so the two arrays must line up.
			Game.RuntimeData.gachaAdhoc = new AdHocData ((string)imageInfo ["luckydrawURL"] , (string)imageInfo ["ldActionURL"]);
			for (int j = 0; j < imageInfo ["eventURL"].Count; ++j) {
				Game.RuntimeData.eventAdhocList.Add (new AdHocData ((string)imageInfo ["eventURL"] [j] , (string)imageInfo ["eActionURL"] [j]));
			}
			Game.RuntimeData.shopAdhoc = new AdHocData ((string)imageInfo ["shopURL"], (string)imageInfo ["sActionURL"]);

			// 進行中イベント情報.
			JSONNode eventInfo = jsonNodes ["events"];
			// The first element of each event entry selects its type; types other than the three
			// cases are ignored.
			if (eventInfo != null) {
				for (int i = 0; i < eventInfo.Count; ++i) {
					int eventType = eventInfo [i] [0].AsInt;	// イベントタイプを判定するため先行して取得.
					switch ((RaceEventType)eventType) {
					case RaceEventType.COOP:
						Game.RuntimeData.endEventList.Add (new Data.RaceEventCoop(eventInfo [i].ToString()));
						break;
					case RaceEventType.Team_2P:
						Game.RuntimeData.endEventList.Add (new Data.RaceEventTeam_2p(eventInfo [i].ToString()));
						break;
					case RaceEventType.Team_4P:
						Game.RuntimeData.endEventList.Add (new Data.RaceEventTeam_4p(eventInfo [i].ToString()));
						break;
					}
				}
			}

			// Reached only for users that are set up and after every runtime section is filled.
			onSuccess(result);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            onFail ((ErrorCode)errorCode);
        }

		/// <summary>
		/// Result.
		/// </summary>
		public class Result {
			/// <summary>
			/// False means onNotReady was called and nothing after the user assignment was loaded.
			/// </summary>
			public bool isReady;
			public Data.User user;
			public string session;
		}

        /// <summary>
        /// Error code.
        /// </summary>
        public enum ErrorCode{
            /// <summary>
            /// Numbering starts at 4, so Account_Not_Exist is 5.
            /// </summary>
            LoginAccount_Not_Exist = 4,         // 指定したアカウントはログインアカウント以外.
            Account_Not_Exist,											            // 指定したアカウントが存在していない
        }
    }
}
