using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// HTTP requests to the game server (back office) and the social network's Graph API, with form
/// parameters. The request is sent at once; its callback runs on the main loop the next frame, from a
/// coroutine of the calling behaviour (so a destroyed caller gets no callback). A request that
/// cannot reach its host answers through the same callback as an error (code -5, generic).
/// </summary>
public static class ServerRequest
{
	private const int GENERIC_ERROR_CODE = -5;

	private const int MAINTENANCE_ERROR_CODE = 23;

	private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

	/// <summary>
	/// Developer toggle: while on, game-server requests are not sent and answer the server's
	/// maintenance error (23).
	/// </summary>
	public static bool IsModeMaintenanceEnabled { get; set; }

	/// <summary>
	/// POSTs to the back office (path relative to BuildInfo.Current.backOfficePrefix); the reply's
	/// JSON object becomes the result. A null callback is allowed.
	/// </summary>
	public static void DoServerRequest(MonoBehaviour iExecutor, string iPath, Hashtable iParameters, Action<JsonServerResult> iCallback)
	{
		string url = BuildInfo.Current.backOfficePrefix + iPath;
		if (IsModeMaintenanceEnabled)
		{
			JsonServerResult maintenance = new JsonServerResult(url);
			maintenance.HasError = true;
			maintenance.ErrorCode = MAINTENANCE_ERROR_CODE;
			maintenance.ErrorMessage = "maintenance";
			iExecutor.StartCoroutine(deliver(null, () => { if (iCallback != null) iCallback(maintenance); }));
			return;
		}
		DoRequest(iExecutor, "POST", url, iParameters, (string originalUrl, string body, bool success) =>
		{
			if (iCallback == null)
			{
				return;
			}
			JsonServerResult result = success ? JsonServerResult.Parse(originalUrl, Prime31.Json.jsonDecode(body) as Dictionary<string, object>) : null;
			if (result == null)
			{
				result = new JsonServerResult(originalUrl);
				result.HasError = true;
				result.ErrorCode = GENERIC_ERROR_CODE;
				result.ErrorMessage = success ? "invalid reply: " + body : body;
			}
			iCallback(result);
		});
	}

	public static void DoFacebookRequest(MonoBehaviour iExecutor, string iPath, Hashtable iParameters, Action<ServerResponse> iCallback)
	{
		DoFacebookRequest(iExecutor, "GET", iPath, iParameters, iCallback);
	}

	/// <summary>
	/// A Graph API request (path relative to BuildInfo.Current.graphApiPrefix). A reply that is not
	/// a JSON object (e.g. "true") gives a response without error and without decoded JSON.
	/// </summary>
	public static void DoFacebookRequest(MonoBehaviour iExecutor, string iMethod, string iPath, Hashtable iParameters, Action<ServerResponse> iCallback)
	{
		DoRequest(iExecutor, iMethod, BuildInfo.Current.graphApiPrefix + iPath, iParameters, (string originalUrl, string body, bool success) =>
		{
			if (iCallback == null)
			{
				return;
			}
			Dictionary<string, object> json = Prime31.Json.jsonDecode(body) as Dictionary<string, object>;
			ServerResponse response = ServerResponse.Parse(originalUrl, json);
			if (response == null)
			{
				response = new ServerResponse(originalUrl);
			}
			if (!success && !response.IsError)
			{
				response.IsError = true;
				response.ErrorCode = GENERIC_ERROR_CODE;
				response.ErrorMessage = body;
			}
			iCallback(response);
		});
	}

	/// <summary>
	/// Any HTTP request: GET and DELETE put the parameters in the query, others send them as a form.
	/// The callback gets the URL, the reply body (the error text when it failed) and whether the
	/// host answered with a success status.
	/// </summary>
	public static void DoRequest(MonoBehaviour iExecutor, string iMethod, string iUrl, Hashtable iParameters, Action<string, string, bool> iCallback)
	{
		string query = encode(iParameters);
		bool inQuery = iMethod == "GET" || iMethod == "DELETE";
		string url = iUrl;
		if (inQuery && query.Length > 0)
		{
			url += (url.Contains("?") ? "&" : "?") + query;
		}
		HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(iMethod), url);
		if (!inQuery)
		{
			message.Content = new StringContent(query, Encoding.UTF8, "application/x-www-form-urlencoded");
		}
		DebugParameters debug = SingletonMonoBehaviour<DebugParameters>.Instance;
		if (debug != null && debug.gameDebugParameters != null && debug.gameDebugParameters.printWebRequests)
		{
			Debug.Log(iMethod + " " + url + (inQuery ? string.Empty : " " + query));
		}
		Task<string[]> task = send(message);
		iExecutor.StartCoroutine(deliver(task, () =>
		{
			if (iCallback != null)
			{
				iCallback(iUrl, task.Result[0], task.Result[1] != null);
			}
		}));
	}

	/// <summary>
	/// Body and a success mark (non-null) on a success status; error text and null otherwise.
	/// </summary>
	private static async Task<string[]> send(HttpRequestMessage message)
	{
		try
		{
			using (HttpResponseMessage response = await s_client.SendAsync(message).ConfigureAwait(false))
			{
				string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				return new string[] { response.IsSuccessStatusCode ? body : (int)response.StatusCode + " " + body, response.IsSuccessStatusCode ? "ok" : null };
			}
		}
		catch (Exception e)
		{
			return new string[] { e.Message, null };
		}
		finally
		{
			message.Dispose();
		}
	}

	/// <summary>
	/// The frame after the request waits for its reply, so a reply always comes one frame after its
	/// request, however fast the frames go.
	/// </summary>
	private static IEnumerator deliver(Task task, Action callback)
	{
		yield return null;
		if (task != null)
		{
			task.Wait();
		}
		callback();
	}

	private static string encode(Hashtable iParameters)
	{
		if (iParameters == null)
		{
			return string.Empty;
		}
		StringBuilder builder = new StringBuilder();
		foreach (DictionaryEntry entry in iParameters)
		{
			if (builder.Length > 0)
			{
				builder.Append('&');
			}
			builder.Append(Uri.EscapeDataString(entry.Key.ToString())).Append('=').Append(Uri.EscapeDataString(entry.Value == null ? string.Empty : entry.Value.ToString()));
		}
		return builder.ToString();
	}
}
