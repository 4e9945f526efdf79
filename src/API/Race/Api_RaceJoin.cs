/*
 * Joins a race with a bet on one or more horses and stores what the response carries. This covers
 * the horse, jockey and user, the fastest-time records, any race event, the race records and the
 * prize. Level-up and new-skill flags are set by comparing the response with the cached jockey and
 * user before those caches are overwritten. onSuccess receives the returned horse after UserUpdate
 * and the panel refresh.
 */
using GameDefine;
using Data;
using SimpleJSON;

using System.Collections.Generic;

namespace API.Race
{
    public class Api_RaceJoin : APIBase
    {
        public System.Action<HorseData> onSuccess;

        public Api_RaceJoin(List<int> horseIDs, int betSum, RunType runType, System.Action<HorseData> in_onSuccess)
        {
            onSuccess = in_onSuccess;
            // Horse IDs go out as one string built by Common.JoinIntList with a comma separator.
            AddParam("betHorse", Common.JoinIntList(horseIDs, ','));
            AddParam("betSum", betSum);
            AddParam("runType", (int)runType);
        }

        protected override string GetApiPath()
        {
            return "/race/join";
        }

        protected override void OnAPICallback(string apiResult)
        {
            JSONNode responseNode = JSON.Parse(apiResult);
            JSONNode racerecord = responseNode["raceRecord"];
            JSONNode raceprize = responseNode["Prize"];

            HorseData _horse = new HorseData(responseNode["horse"].ToString());
            HostJockeyData _jockey = new HostJockeyData(responseNode["jockey"].ToString());
            // Only a jockey of type 2 updates the cache. Its ID must already be in hostJockeyDict,
            // because the old entry is read before it is replaced.
            if (_jockey.type == 2)
            {
                // A change in skill count, for example 2 cached and 3 returned, sets
                // newJockeySkill. This call only sets the flag and never clears it.
                if (Game.RuntimeData.hostJockeyDict[_jockey.ID].skillList.Length != _jockey.skillList.Length)
                    Game.RuntimeData.newJockeySkill = true;

                if (Game.RuntimeData.hostJockeyDict[_jockey.ID].lv != _jockey.lv)
                    Game.RuntimeData.isJockeyLvUp = true;

                Game.RuntimeData.hostJockeyDict[_jockey.ID] = _jockey;
            }

            var _user = new Data.User(responseNode["user"].ToString());
            // The level is compared before the user is replaced, so isOwnerLvUp reflects this
            // join.
            if (_user.lv != Game.RuntimeData.user.lv)
                Game.RuntimeData.isOwnerLvUp = true;

            Game.RuntimeData.user = _user;

            Game.RuntimeData.raceWorldRecord = responseNode["fastest"].AsFloat;
            Game.RuntimeData.raceWorldRecordHorse = (string)responseNode["fastestName"];
            Game.RuntimeData.raceWorldRecordOwner = (string)responseNode["fastestUser"];

            Game.RuntimeData.myBestRecord = responseNode["selfFastest"].AsFloat;
            Game.RuntimeData.myBestRecordHorse = (string)responseNode["selfFastestName"];

            var eve = responseNode["event"];
            // With no event node, raceIsEvent is false. Otherwise the first element of the event
            // array selects the type, and the whole array is parsed into the matching event
            // object.
            if (eve == null)
            {
                Game.RuntimeData.raceIsEvent = false;
            }
            else
            {
                Game.RuntimeData.raceIsEvent = true;
                int type = responseNode["event"][0].AsInt;
                Game.RuntimeData.raceEventType = (RaceEventType)type;
                // A type outside these four cases still sets raceIsEvent and raceEventType but
                // builds no event object.
                switch (Game.RuntimeData.raceEventType)
                {
                    case RaceEventType.EP:
                        Game.RuntimeData.raceEventEP = new RaceEventEP(responseNode["event"].ToString());
                        break;
                    case RaceEventType.COOP:
                        Game.RuntimeData.raceEventCoop = new RaceEventCoop(responseNode["event"].ToString());
                        break;
                    case RaceEventType.Team_2P:
                        Game.RuntimeData.raceEventTeam_2p = new RaceEventTeam_2p(responseNode["event"].ToString());
                        break;
                    case RaceEventType.Team_4P:
                        Game.RuntimeData.raceEventTeam_4p = new RaceEventTeam_4p(responseNode["event"].ToString());
                        break;
                }
            }

            Dictionary<int, RaceRecord> raceRecordDict = new Dictionary<int, RaceRecord>();
            for (int key = 0; key < racerecord.Count; key++)
            {
                RaceRecord _record = new RaceRecord(racerecord[key].ToString());
                raceRecordDict.Add(_record.attendHorseIndex, _record);
            }

            RacePrize _racePrize = new RacePrize(raceprize.ToString());

            // The records and prize replace the cached ones wholesale; the horse replaces only its
            // own entry by ID.
            Game.RuntimeData.raceRecordDict = raceRecordDict;
            Game.RuntimeData.racePrize = _racePrize;
            Game.RuntimeData.raceHorseDict[_horse.ID] = _horse;

            UserControl.UserUpdate(Game.RuntimeData.user);
            GameFlow.RefreshCenterPanel(false);
            onSuccess.Invoke(_horse);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
