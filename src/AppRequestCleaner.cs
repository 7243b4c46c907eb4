/*
 * Cleans up the local player's Facebook app requests. It fetches the pending requests, then sends
 * one Graph API DELETE for each request that FacebookAppRequest.ParseRequests matches against any
 * of the given data values. The fetch callback and each delete callback run on their own, and no
 * overall result is gathered or returned. Failures are logged and reported to the back office at
 * three points: a failed fetch, a failed delete transport, and a delete response that is not the
 * literal true.
 */
using System.Collections;
using System.Collections.Generic;
using brasatia;
using UnityEngine;

public class AppRequestCleaner
{
	/// <summary>
	/// Does nothing unless the local player has a Facebook account. Otherwise it fetches the
	/// player's pending app requests and deletes each one matching any given data value.
	/// </summary>
	public static void RemoveAppRequests(MonoBehaviour iExecutor, string[] iDataArray)
	{
		if (!GameManager.localPlayer.hasFacebookAccount())
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		hashtable.Add("access_token", Facebook.instance.accessToken);
		// The lambda captures iExecutor and iDataArray so the callback can start the deletes on
		// the same executor and filter by the same values.
		ServerRequest.DoFacebookRequest(iExecutor, GameManager.localPlayer.playerStatic.Facebook.FacebookId + "/apprequests", hashtable, delegate(ServerResponse x)
		{
			RemoveAppRequestsCallback(iExecutor, x, iDataArray);
		});
	}

	private static void RemoveAppRequestsCallback(MonoBehaviour iExecutor, ServerResponse iServerResult, string[] iDataArray)
	{
		if (iServerResult.IsError)
		{
			Debug.Log("Error removing app requests: " + iServerResult.ErrorMessage);
			SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("error removing app requests", iServerResult);
			return;
		}
		// Each data value is parsed against the same decoded JSON, one pass per value, and every
		// match found starts its own delete.
		for (int i = 0; i < iDataArray.Length; i++)
		{
			List<FacebookAppRequest> list = FacebookAppRequest.ParseRequests(iServerResult.DecodedJson, iDataArray[i]);
			// A null or empty parse result for a value means no deletes for that value.
			if (list != null && list.Count > 0)
			{
				foreach (FacebookAppRequest item in list)
				{
					DeleteAppRequest(iExecutor, item.RequestId);
				}
			}
		}
	}

	private static void DeleteAppRequest(MonoBehaviour iExecutor, string iAppRequestID)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("access_token", Facebook.instance.accessToken);
		// The delete callback only gets the URL, the body and a success flag, so error reports are
		// built from those.
		ServerRequest.DoRequest(iExecutor, "DELETE", BuildInfo.Current.graphApiPrefix + iAppRequestID, hashtable, DeleteFacebookRequestCallback);
	}

	private static void DeleteFacebookRequestCallback(string iOriginalURL, string iResult, bool iSuccess)
	{
		if (!iSuccess)
		{
			Debug.Log("Error deleting gift: " + iResult);
			SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("Error deleting gift: " + iResult + " - url: " + iOriginalURL);
			return;
		}
		// A successful HTTP call can still carry a Facebook error payload, so that is checked
		// before the body.
		FacebookError error = FacebookError.FromJson(iResult);
		if (error != null)
		{
			Debug.Log("Error deleting gift: " + error);
			SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("Error deleting gift", error);
			return;
		}
		bool result = false;
		// bool.TryParse accepts only true or false, ignoring case and surrounding whitespace. So a
		// body of false, or any other text, is reported as a failure.
		if (!bool.TryParse(iResult, out result) || !result)
		{
			SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("Error deleting gift: " + iResult + " - url: " + iOriginalURL);
		}
	}
}
