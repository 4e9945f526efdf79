/*
 * Fetches the lucky-draw list, whose reply is a top-level array. It builds a GachaData for each
 * element and replaces Game.RuntimeData.gachaList with the new list before invoking onSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using Data;

namespace API.Shop
{
	public class API_GetGacha : APIBase
	{
		public System.Action onSuccess;

		public API_GetGacha(System.Action in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }
		
		protected override string GetApiPath()
        {
            return "/luckydraw/list";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);
            List<GachaData> gachas = new List<GachaData>();
            for (int i = 0; i < data.Count; i++)
            {
                GachaData gacha = new GachaData(data[i].ToString());
                gachas.Add(gacha);
            }

            // Assigning a new list rather than appending means each call fully replaces the
            // previous gacha list.
            Game.RuntimeData.gachaList = gachas;

			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
