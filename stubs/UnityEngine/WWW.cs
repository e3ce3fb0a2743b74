// Stand-in for the Unity engine: WWW (a real HTTP GET in the background, polled by coroutines) and WWWForm.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		private volatile bool done;
		private string failure;
		private byte[] data;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					using (var response = await client.GetAsync(url))
					{
						data = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					failure = e.Message;
				}
				finally
				{
					done = true;
				}
			});
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public override bool keepWaiting { get { return !done; } }

		/// <summary>Null on success.</summary>
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.FromImageBytes(data); } }

		/// <summary>As Unity: spaces become '+', other characters %xx (lower-case hex).</summary>
		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }
	}

	/// <summary>Form fields kept for whoever posts the form (nothing here sends one).</summary>
	public class WWWForm
	{
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public void AddField(string fieldName, string value) { fields[fieldName] = value; }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { fields[fieldName] = contents; }
	}
}
