/*
 * Fetches /race/list and sorts the response into a RaceCollection with one list per category,
 * which is passed to onSuccess without touching runtime data. G1, G2 and G3 fill their own lists.
 * New fills newRace, Open fills openRace and Friendly fills friendRace. CC fills challengeRace,
 * Master fills masterRace and Event fills eventRace.
 */
using GameDefine;
using Data;
using SimpleJSON;

using System.Collections.Generic;

using UnityEngine;

namespace API.Race
{
    public class Api_RaceList : APIBase
    {
        public enum Error
        {
            invalid = 4,

            accountExist = 6
        }

        /// <summary>
        /// Every list starts empty, so a category with no entries gives an empty list rather than
        /// null.
        /// </summary>
        public class RaceCollection
        {
            public List<RaceData> G1Race = new List<RaceData>();
            public List<RaceData> G2Race = new List<RaceData>();
            public List<RaceData> G3Race = new List<RaceData>();

            public List<RaceData> newRace = new List<RaceData>();
            public List<RaceData> openRace = new List<RaceData>();
            public List<RaceData> friendRace = new List<RaceData>();
            public List<RaceData> challengeRace = new List<RaceData>();
            public List<RaceData> masterRace = new List<RaceData>();
            public List<RaceData> eventRace = new List<RaceData>();
        }

        public System.Action<RaceCollection> onSuccess;

        public Api_RaceList(System.Action<RaceCollection> in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/race/list";
        }

        /// <summary>
        /// A new RaceCollection is built on every callback, so lists are not shared between calls.
        /// </summary>
        protected override void OnAPICallback(string apiResult)
        {
            RaceCollection _result = new RaceCollection();

            JSONNode responseNode = JSON.Parse(apiResult);
            // Keys are read exactly as written, with their capitals, for example Friendly and CC.
            JSONNode g1 = responseNode["G1"];
            JSONNode g2 = responseNode["G2"];
            JSONNode g3 = responseNode["G3"];
            JSONNode genNew = responseNode["New"];
            JSONNode open = responseNode["Open"];
            JSONNode friendly = responseNode["Friendly"];
            JSONNode cc = responseNode["CC"];
            JSONNode master = responseNode["Master"];
            JSONNode eve = responseNode["Event"];

            // Every category is read the same way. Each array element is re-serialized with
            // ToString and parsed by RaceData, and the response's order is kept.
            for (int key = 0; key < g1.Count; key++)
            {
                _result.G1Race.Add(new RaceData(g1[key].ToString()));
            }

            for (int key = 0; key < g2.Count; key++)
            {
                _result.G2Race.Add(new RaceData(g2[key].ToString()));
            }

            for (int key = 0; key < g3.Count; key++)
            {
                _result.G3Race.Add(new RaceData(g3[key].ToString()));
            }

            for (int key = 0; key < genNew.Count; key++)
            {
                _result.newRace.Add(new RaceData(genNew[key].ToString()));
            }

            for (int key = 0; key < open.Count; key++)
            {
                _result.openRace.Add(new RaceData(open[key].ToString()));
            }

            for (int key = 0; key < friendly.Count; key++)
            {
                _result.friendRace.Add(new RaceData(friendly[key].ToString()));
            }

            for (int key = 0; key < cc.Count; key++)
            {
                _result.challengeRace.Add(new RaceData(cc[key].ToString()));
            }

            for (int key = 0; key < master.Count; key++)
            {
                _result.masterRace.Add(new RaceData(master[key].ToString()));
            }

            for (int key = 0; key < eve.Count; key++)
            {
                _result.eventRace.Add(new RaceData(eve[key].ToString()));
            }

            // onSuccess is invoked once, after all nine lists are filled.
            onSuccess.Invoke(_result);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
