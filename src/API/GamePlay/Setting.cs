/*
 * Requests a test race and turns the reply's time field, an array of float arrays, into a
 * dictionary keyed by row index. Each value holds that row's floats in order, and the finished
 * Result goes to onSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

namespace API.GamePlay
{
	public class Setting : APIBase
	{
		public class Result
		{
			public Dictionary<int, List<float>> horseRaceResult = new Dictionary<int, List<float>>();
		}

		public System.Action<Result> onSuccess;

		public Setting(System.Action<Result> in_onSuccess)
		{
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/testRace";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			Result result = new Result();

			JSONNode data = JSON.Parse(apiResult);
			JSONArray matchArray = data["time"].AsArray;

			// Keys run from 0 to Count-1 in array order; for example, time [[1.2,2.5],[1.1]] gives
			// key 0 holding 1.2 and 2.5 and key 1 holding 1.1.
			for (int i = 0; i < matchArray.Count; i++)
			{
				result.horseRaceResult.Add(i, new List<float>());
				float[] horsePositionTime = JsonExtension.ToFloatArray(matchArray[i].AsArray);
				for (int j = 0; j < horsePositionTime.Length; j++)
				{
					result.horseRaceResult[i].Add(horsePositionTime[j]);
				}
			}

			this.onSuccess.Invoke(result);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
