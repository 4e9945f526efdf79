/*
 * Fetches the auction listing and hands it to the caller as two lists of AuctionProductData, built
 * from the reply's yearlingList and mareList arrays; no runtime state is changed.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using Data;

namespace API.Auction
{
	public class GetList : APIBase
	{
		public class Result
        {
            public List<AuctionProductData> childList = new List<AuctionProductData>();
            public List<AuctionProductData> mareList = new List<AuctionProductData>();
        }

		public System.Action<Result> onSuccess;

		public GetList(System.Action<Result> in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }
		
		protected override string GetApiPath()
        {
            return "/auction/list";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
            Result result = new Result();

			JSONNode data = JSON.Parse(apiResult);

            // Each array element is re-serialized to a string and parsed by AuctionProductData, in
            // array order; an empty array leaves the matching list empty.
            JSONNode childList = data["yearlingList"];
            for (int i = 0; i < childList.Count; i++)
            {
                result.childList.Add(new AuctionProductData(childList[i].ToString()));
            }

            JSONNode mareList = data["mareList"];
            for (int i = 0; i < mareList.Count; i++)
            {
                result.mareList.Add(new AuctionProductData(mareList[i].ToString()));
            }

			this.onSuccess.Invoke(result);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
