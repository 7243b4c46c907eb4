/*
 * Wraps a decoded reply whose error comes as one "error" object with message, type and code, and
 * whose paging comes as next and previous links. Parse returns null for a null dictionary. Fields
 * the reply lacks keep the constructor's values: empty strings, false, and int.MinValue for the
 * code. FacebookLoginFlow checks IsError and ErrorMessage before reading DecodedJson as a profile.
 */
using System.Collections.Generic;

public class ServerResponse
{
	public string PreviousPageUrl;

	public string NextPageUrl;

	private bool mHasError;

	private string mErrorMessage;

	private string mErrorType;

	private int mErrorCode;

	private string mOriginalURL;

	private Dictionary<string, object> mDecodedJSON;

	public bool IsError
	{
		get
		{
			return mHasError;
		}
		set
		{
			mHasError = value;
		}
	}

	public string ErrorMessage
	{
		get
		{
			return mErrorMessage;
		}
		set
		{
			mErrorMessage = value;
		}
	}

	public string ErrorType
	{
		get
		{
			return mErrorType;
		}
		set
		{
			mErrorType = value;
		}
	}

	public int ErrorCode
	{
		get
		{
			return mErrorCode;
		}
		set
		{
			mErrorCode = value;
		}
	}

	public string OriginalUrl
	{
		get
		{
			return mOriginalURL;
		}
		private set
		{
			mOriginalURL = value;
		}
	}

	public Dictionary<string, object> DecodedJson
	{
		get
		{
			return mDecodedJSON;
		}
		private set
		{
			mDecodedJSON = value;
		}
	}

	public ServerResponse(string iOriginalURL)
	{
		IsError = false;
		ErrorMessage = string.Empty;
		ErrorType = string.Empty;
		ErrorCode = int.MinValue;
		PreviousPageUrl = string.Empty;
		NextPageUrl = string.Empty;
		OriginalUrl = iOriginalURL;
		DecodedJson = null;
	}

	/// <summary>
	/// Lets a caller attach a dictionary after construction, without the error and paging parsing
	/// that Parse does.
	/// </summary>
	public void SetDecodedJson(Dictionary<string, object> iDecodedJSON)
	{
		DecodedJson = iDecodedJSON;
	}

	public static ServerResponse Parse(string iOriginalURL, Dictionary<string, object> iDecodedJSON)
	{
		if (iDecodedJSON == null)
		{
			return null;
		}
		ServerResponse response = new ServerResponse(iOriginalURL);
		response.DecodedJson = iDecodedJSON;
		// Unlike JsonServerResult, the error here is one object, not a list, so its keys are read
		// once.
		if (response.DecodedJson.ContainsKey("error"))
		{
			response.IsError = true;
			Dictionary<string, object> errorDictionary = (Dictionary<string, object>)response.DecodedJson["error"];
			foreach (KeyValuePair<string, object> errorEntry in errorDictionary)
			{
				if (errorEntry.Key.Equals("message"))
				{
					response.ErrorMessage = (string)errorEntry.Value;
				}
				else if (errorEntry.Key.Equals("type"))
				{
					response.ErrorType = (string)errorEntry.Value;
				}
				else if (errorEntry.Key.Equals("code"))
				{
					response.ErrorCode = (int)(long)errorEntry.Value;
				}
			}
		}
		if (response.DecodedJson.ContainsKey("paging"))
		{
			Dictionary<string, object> pagingDictionary = (Dictionary<string, object>)response.DecodedJson["paging"];
			foreach (KeyValuePair<string, object> pagingEntry in pagingDictionary)
			{
				// Empty strings, not null, mean no link, so a reply without "paging" or without
				// "next" leaves NextPageUrl empty.
				if (pagingEntry.Key.Equals("next"))
				{
					response.NextPageUrl = (string)pagingEntry.Value;
				}
				if (pagingEntry.Key.Equals("previous"))
				{
					response.PreviousPageUrl = (string)pagingEntry.Value;
				}
			}
		}
		return response;
	}
}
