using System;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// One HTTP request polled from a coroutine: Send starts it, isDone turns true when it ends, then
/// result holds the reply (null if the host could not be reached) and errorMessage the failure
/// (null on a success status). Nothing is cached, whatever the two cache flags say.
/// </summary>
public class HttpRequest
{
	private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

	private readonly string _method;

	private readonly string _url;

	private Task _task;

	public bool canCacheOnFileSystem = true;

	public bool canCacheOnMemory = true;

	public Response result;

	public string errorMessage;

	public HttpRequest(string method, string url)
	{
		_method = method;
		_url = url;
	}

	public bool isDone
	{
		get { return _task != null && _task.IsCompleted; }
	}

	public void Send()
	{
		_task = run();
	}

	private async Task run()
	{
		try
		{
			using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(_method), _url))
			using (HttpResponseMessage response = await s_client.SendAsync(message).ConfigureAwait(false))
			{
				Response reply = new Response();
				reply.status = (int)response.StatusCode;
				reply.bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
				{
					errorMessage = "HTTP " + reply.status;
				}
				result = reply;
			}
		}
		catch (Exception e)
		{
			errorMessage = e.Message;
		}
	}

	public class Response
	{
		public int status;

		public byte[] bytes;

		public override string ToString()
		{
			return "[Response: status " + status + ", " + (bytes == null ? 0 : bytes.Length) + " bytes]";
		}
	}
}
