/*
 * Fetches the result of one past race by raceRecordID from /race/view/result and hands it to
 * onSuccess as a RaceResult, without touching runtime data. From the response, race becomes the
 * race data, the raceRecord list becomes records keyed by attendHorseIndex, and Prize becomes the
 * prize. The attendHorse list becomes attending horses keyed by horseAttendIndex.
 */
using GameDefine;
using Data;
using SimpleJSON;

using System.Collections.Generic;

namespace API.Race
{
    public class Api_GetResult : APIBase
    {
        public class RaceResult
        {
            public Dictionary<int, RaceRecord> raceRecordDict;
            public Dictionary<int, AttendHorse> horseDict;
            public RacePrize racePrize;
			public RaceData raceData;
        }

        public System.Action<RaceResult> onSuccess;

        public Api_GetResult(int raceRecordID, System.Action<RaceResult> in_onSuccess)
        {
            AddParam("raceRecordID", raceRecordID);
            onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/race/view/result";
        }

        protected override void OnAPICallback(string apiResult)
        {
            RaceResult _result = new RaceResult();

            JSONNode responseNode = JSON.Parse(apiResult);
            JSONNode racerecord = responseNode["raceRecord"];
            // The prize key is read with a capital P, as Prize.
            JSONNode raceprize = responseNode["Prize"];
            JSONNode attendHoses = responseNode["attendHorse"];

			_result.raceData = new RaceData(responseNode["race"].ToString());

            Dictionary<int, RaceRecord> raceRecordDict = new Dictionary<int, RaceRecord>();
            // An empty raceRecord array yields an empty dictionary, not null.
            for (int key = 0; key < racerecord.Count; key++)
            {
                RaceRecord _record = new RaceRecord(racerecord[key].ToString());
                // Add throws if two records share an attendHorseIndex.
                raceRecordDict.Add(_record.attendHorseIndex, _record);
            }
            _result.raceRecordDict = raceRecordDict;

            _result.racePrize = new RacePrize(raceprize.ToString());

            Dictionary<int, AttendHorse> attendHouseDict = new Dictionary<int, AttendHorse>();
            for (int key = 0; key < attendHoses.Count; key++)
            {
                AttendHorse _attendhorse = new AttendHorse(attendHoses[key].ToString());
                // Add throws if two horses share a horseAttendIndex.
                attendHouseDict.Add(_attendhorse.horseAttendIndex, _attendhorse);
            }
            _result.horseDict = attendHouseDict;

            onSuccess.Invoke(_result);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
