/*
 * Wraps a decoded JSON reply from the game server. It keeps the dictionary itself and pulls out
 * paging, error and warning fields. Parse returns null for a null dictionary. Otherwise each field
 * missing from the reply keeps the constructor's value: int.MinValue for numbers, empty for
 * messages and false for flags. AccountCreator reads HasError, ErrorMessage, ErrorCode and RawJson
 * from it.
 */
using System.Collections.Generic;

public class JsonServerResult
{
	private int mCurrentPage;

	private int mMaxPages;

	private bool mHasError;

	private string mErrorMessage;

	private int mErrorCode;

	private Dictionary<string, object> mErrorData;

	private bool mHasWarning;

	private string mWarningMessage;

	private int mWarningCode;

	private string mOriginalURL;

	private Dictionary<string, object> mDecodedJSON;

	public int CurrentPage
	{
		get
		{
			return mCurrentPage;
		}
		set
		{
			mCurrentPage = value;
		}
	}

	public int TotalPages
	{
		get
		{
			return mMaxPages;
		}
		set
		{
			mMaxPages = value;
		}
	}

	public bool HasError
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

	public Dictionary<string, object> ErrorData
	{
		get
		{
			return mErrorData;
		}
		set
		{
			mErrorData = value;
		}
	}

	public bool HasWarning
	{
		get
		{
			return mHasWarning;
		}
		set
		{
			mHasWarning = value;
		}
	}

	public string WarningMessage
	{
		get
		{
			return mWarningMessage;
		}
		set
		{
			mWarningMessage = value;
		}
	}

	public int WarningCode
	{
		get
		{
			return mWarningCode;
		}
		set
		{
			mWarningCode = value;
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

	public Dictionary<string, object> RawJson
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

	/// <summary>
	/// int.MinValue marks a number the reply did not supply, so a page or code of zero from the
	/// server can be told apart from no value.
	/// </summary>
	public JsonServerResult(string iOriginalURL)
	{
		CurrentPage = int.MinValue;
		TotalPages = int.MinValue;
		HasError = false;
		ErrorMessage = string.Empty;
		ErrorCode = int.MinValue;
		ErrorData = null;
		HasWarning = false;
		WarningMessage = string.Empty;
		WarningCode = int.MinValue;
		OriginalUrl = iOriginalURL;
		RawJson = null;
	}

	public static JsonServerResult Parse(string iOriginalURL, Dictionary<string, object> iDecodedJSON)
	{
		if (iDecodedJSON == null)
		{
			return null;
		}
		JsonServerResult result = new JsonServerResult(iOriginalURL);
		result.RawJson = iDecodedJSON;
		if (iDecodedJSON.ContainsKey("page"))
		{
			Dictionary<string, object> pageDictionary = (Dictionary<string, object>)iDecodedJSON["page"];
			foreach (KeyValuePair<string, object> pageEntry in pageDictionary)
			{
				if (pageEntry.Key.Equals("current"))
				{
					// The double cast needs the value to be a boxed long. A boxed int or double
					// would make the unbox throw, and a long outside int range is narrowed without
					// a check.
					result.CurrentPage = (int)(long)pageEntry.Value;
				}
				else if (pageEntry.Key.Equals("total"))
				{
					result.TotalPages = (int)(long)pageEntry.Value;
				}
			}
		}
		if (iDecodedJSON.ContainsKey("errors"))
		{
			List<object> errors = (List<object>)iDecodedJSON["errors"];
			// Each error entry sets HasError, and a later entry overwrites the message, code and
			// data of an earlier one. With two errors the last one's fields win, but a field
			// absent from the last keeps the earlier value.
			foreach (object error in errors)
			{
				result.HasError = true;
				Dictionary<string, object> errorDictionary = (Dictionary<string, object>)error;
				foreach (KeyValuePair<string, object> errorEntry in errorDictionary)
				{
					if (errorEntry.Key.Equals("msg"))
					{
						result.ErrorMessage = (string)errorEntry.Value;
					}
					else if (errorEntry.Key.Equals("code"))
					{
						result.ErrorCode = (int)(long)errorEntry.Value;
					}
					else if (errorEntry.Key.Equals("json") && errorEntry.Value.GetType() == typeof(Dictionary<string, object>))
					{
						result.ErrorData = (Dictionary<string, object>)errorEntry.Value;
					}
				}
			}
		}
		if (iDecodedJSON.ContainsKey("warnings"))
		{
			List<object> warnings = (List<object>)iDecodedJSON["warnings"];
			// Warnings follow the same last-wins rule as errors but carry no data.
			foreach (object warning in warnings)
			{
				result.HasWarning = true;
				Dictionary<string, object> warningDictionary = (Dictionary<string, object>)warning;
				foreach (KeyValuePair<string, object> warningEntry in warningDictionary)
				{
					if (warningEntry.Key.Equals("msg"))
					{
						result.WarningMessage = (string)warningEntry.Value;
					}
					else if (warningEntry.Key.Equals("code"))
					{
						result.WarningCode = (int)(long)warningEntry.Value;
					}
				}
			}
		}
		return result;
	}

	public override string ToString()
	{
		return string.Format("[JSONServerResult: hasError={0}, errorCode={1}, errorMessage={2}, originalURL={3}]", HasError, ErrorCode, ErrorMessage, OriginalUrl);
	}
}
