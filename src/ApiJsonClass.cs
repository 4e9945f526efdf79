/*
 * Holds the parsed form of an API error reply: ErrorResult reads errorCode and errorMessage from a
 * JSON string and keeps the field defaults when that string is null or empty.
 */
using UnityEngine;
using SimpleJSON;

public class ApiJsonClass
{
	public class Response
	{
		public class ErrorResult
		{
			public int errorCode = 0;
			public string errorMessage = string.Empty;

			public ErrorResult(string jsonString)
			{
				if (!string.IsNullOrEmpty(jsonString))
				{
					JSONNode soData = JSON.Parse(jsonString);
					errorCode = soData["errorCode"].AsInt;
					errorMessage = soData["errorMessage"];	
				}
			}
		}
	}
}
