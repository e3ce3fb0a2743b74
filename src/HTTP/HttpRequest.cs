using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace HTTP
{
	/// <summary>
	/// One request, made by Send. The body goes as JSON, the token in the x-access-token header.
	/// </summary>
	public class HttpRequest
	{
		private const string TOKEN_HEADER = "x-access-token";

		private static readonly HttpClient client = new HttpClient();

		/// <summary>Requests sent whose answer has not reached its callback yet (the host waits for them on quit).</summary>
		internal static int Pending;

		private readonly HttpMethod method;
		private readonly string url;
		private readonly object body;
		private readonly string token;
		private readonly string logPrefix;

		public HttpRequest(HttpMethod method, string url, object body, string token, string logPrefix)
		{
			this.method = method;
			this.url = url;
			this.body = body;
			this.token = token;
			this.logPrefix = logPrefix;
		}

		/// <summary>
		/// Starts the request; onResponse runs on the main thread, a frame or more later.
		/// </summary>
		public void Send(Action<Response> onResponse)
		{
			var json = this.body != null ? JsonConvert.SerializeObject(this.body) : null;
			if (!string.IsNullOrEmpty(this.logPrefix))
				Debug.Log(string.Format("{0} {1} {2} {3}", this.logPrefix, this.method, this.url, json));

			var task = this.Perform(json);
			Pending++;
			RequestRunner.Instance.StartCoroutine(WaitAndCallBack(task, onResponse));
		}

		private async Task<Response> Perform(string json)
		{
			try
			{
				var message = new HttpRequestMessage(this.method, this.url);
				if (json != null) message.Content = new StringContent(json, Encoding.UTF8, "application/json");
				if (!string.IsNullOrEmpty(this.token)) message.Headers.Add(TOKEN_HEADER, this.token);

				using (var answer = await client.SendAsync(message).ConfigureAwait(false))
				{
					return new Response
					{
						StatusCode = (int)answer.StatusCode,
						Text = await answer.Content.ReadAsStringAsync().ConfigureAwait(false)
					};
				}
			}
			catch (Exception ex)
			{
				return new Response { Error = ex.Message };
			}
		}

		private static IEnumerator WaitAndCallBack(Task<Response> task, Action<Response> onResponse)
		{
			do
			{
				yield return null;
			}
			while (!task.IsCompleted);

			Pending--;
			onResponse(task.Result);
		}
	}
}
