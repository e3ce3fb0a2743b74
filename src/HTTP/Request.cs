using System;
using System.Net.Http;
using Newtonsoft.Json;
using UnityEngine;

namespace HTTP
{
	/// <summary>
	/// Makes JSON requests to the game and analytics servers and reads their answers.
	/// </summary>
	public static class Request
	{
		public static HttpRequest Get(string url, object body = null, string token = null, string logPrefix = null)
		{
			return new HttpRequest(HttpMethod.Get, url, body, token, logPrefix);
		}

		public static HttpRequest Post(string url, object body = null, string token = null, string logPrefix = null)
		{
			return new HttpRequest(HttpMethod.Post, url, body, token, logPrefix);
		}

		public static HttpRequest Put(string url, object body = null, string token = null, string logPrefix = null)
		{
			return new HttpRequest(HttpMethod.Put, url, body, token, logPrefix);
		}

		/// <summary>
		/// The answer's body as a T. Throws UnauthorizedAccessException on 401 (a rejected token),
		/// HttpConflictException on 409, and an Exception on any other failure. With ignoreResult
		/// only the status is checked and default(T) is returned.
		/// </summary>
		public static T ParseRequestResponse<T>(this Response response, JsonSerializerSettings settings = null, string logPrefix = null, bool ignoreResult = false)
		{
			if (!string.IsNullOrEmpty(logPrefix))
				Debug.Log(string.Format("{0} {1} {2}", logPrefix, response.Error ?? response.StatusCode.ToString(), response.Text));

			if (response.Error != null) throw new Exception("Request failed: " + response.Error);
			if (response.StatusCode == 401) throw new UnauthorizedAccessException(response.Text);
			if (response.StatusCode == 409) throw new HttpConflictException(response.Text);
			if (!response.IsSuccess) throw new Exception(string.Format("HTTP {0}: {1}", response.StatusCode, response.Text));

			if (ignoreResult) return default(T);
			return JsonConvert.DeserializeObject<T>(response.Text, settings);
		}
	}
}
