// Stand-in for the game server and the analytics server: users kept in memory for the run, game data from data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
	/// <summary>
	/// Answers every call the game makes. Game routes hang off the base address, analytics routes off
	/// base + "appman/". Repeated slashes in a path count as one.
	/// </summary>
	public class GameServer : IDisposable
	{
		public const string TokenHeader = "x-access-token";
		public const int SchemaVersion = 1;

		private readonly string dataFolder;
		private readonly HttpListener listener = new HttpListener();
		private readonly List<JObject> users = new List<JObject>();
		private readonly Dictionary<string, JObject> tokens = new Dictionary<string, JObject>();
		private readonly Dictionary<string, string> analyticsTokens = new Dictionary<string, string>();
		private readonly object gate = new object();

		/// <summary>Every call received, as "METHOD /path", in order; tests read it.</summary>
		public readonly List<string> Calls = new List<string>();
		/// <summary>The analytics calls (events, properties, purchases) as "path body".</summary>
		public readonly List<string> AnalyticsLog = new List<string>();

		public string BaseUrl { get; private set; }
		public string AnalyticsUrl { get { return this.BaseUrl + "appman/"; } }

		public GameServer(string dataFolder)
		{
			this.dataFolder = dataFolder;
		}

		/// <summary>The copy of data/ that the build puts beside the program.</summary>
		public static string FindDataFolder()
		{
			return Path.Combine(AppContext.BaseDirectory, "data");
		}

		/// <summary>Starts on 127.0.0.1 at the port, or a free one for 0, and returns the base address.</summary>
		public string Start(int port = 0)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			this.BaseUrl = string.Format("http://127.0.0.1:{0}/", port);
			this.listener.Prefixes.Add(this.BaseUrl);
			this.listener.Start();
			this.listener.BeginGetContext(this.OnContext, null);
			return this.BaseUrl;
		}

		public void Dispose()
		{
			if (this.listener.IsListening) this.listener.Stop();
			this.listener.Close();
		}

		/// <summary>The user a login created or found, by its id; null when none.</summary>
		public JObject FindUser(string id)
		{
			lock (this.gate) return this.users.FirstOrDefault(u => (string)u["_id"] == id);
		}

		private void OnContext(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = this.listener.EndGetContext(result);
				this.listener.BeginGetContext(this.OnContext, null);
			}
			catch (Exception)
			{
				return; // stopped
			}

			var status = 200;
			object answer;
			try
			{
				string body;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				var path = Regex.Replace(context.Request.Url.AbsolutePath, "/+", "/").Trim('/');
				lock (this.gate)
				{
					this.Calls.Add(context.Request.HttpMethod + " /" + path);
					answer = path.StartsWith("appman/") ? this.Analytics(path.Substring(7), body, context.Request)
						: this.Game(path, body, context.Request);
				}
			}
			catch (HttpError error)
			{
				status = error.Status;
				answer = new { error = error.Message };
			}
			catch (Exception ex)
			{
				status = 500;
				answer = new { error = ex.Message };
			}

			if (answer is byte[] image)
			{
				context.Response.ContentType = "image/png";
				context.Response.OutputStream.Write(image, 0, image.Length);
			}
			else
			{
				var bytes = Encoding.UTF8.GetBytes(answer as string ?? JsonConvert.SerializeObject(answer));
				context.Response.ContentType = "application/json";
				context.Response.StatusCode = status;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			context.Response.Close();
		}

		private object Game(string path, string body, HttpListenerRequest request)
		{
			var parts = path.Split('/');
			var json = string.IsNullOrEmpty(body) ? new JObject() : JToken.Parse(body) as JObject ?? new JObject();

			if (path.StartsWith("users/public/login/")) return this.Login(parts[3], json, false);
			if (path.StartsWith("users/addProvider/")) return this.Login(parts[2], json, true);
			if (path.StartsWith("bts/public/getGameData/")) return this.GameData(parts[3]);
			if (path.StartsWith("images/")) return BlankPng;
			if (parts.Length == 3 && parts[0] == "example" && parts[2] == "doStuff")
				return new { isSuccess = true, ExampleResultData = parts[1], ExampleResultModel = json };

			var user = this.Authorized(request);
			switch (path)
			{
				case "users/getMyUserData":
					return new JObject { { "LoggedInUser", user }, { "CrossPromotion", this.CrossPromotion() },
						{ "ExampleGameItems", JToken.Parse(File.ReadAllText(Path.Combine(this.dataFolder, "ExampleGameItems.json"))) } };
				case "users/syncData":
					user["UserData"] = json["userData"];
					return user;
				case "facebook/acceptRequests":
					return new JObject();
				case "bts/RedeemFriendOnInvite":
					return this.RedeemInvite(user, (string)json["value"]);
			}
			if (path.StartsWith("users/clientLog/")) return new { result = true };
			if (path.StartsWith("users/pushRegister/")) return new { success = true };
			if (parts.Length == 3 && parts[1] == "buy") return JsonConvert.SerializeObject((string)json["orderId"]);
			throw new HttpError(404, "no route " + path);
		}

		/// <summary>
		/// Device logins find the user by device id, social ones by the provider's user id and else
		/// by the device id they come with (linking the provider to that user, as adding a provider
		/// does); a user is created when none is found.
		/// </summary>
		private object Login(string provider, JObject parameters, bool addProvider)
		{
			var deviceId = (string)parameters["deviceId"];
			var socialId = (string)parameters["userId"];
			var key = provider == "device" ? deviceId : socialId;
			if (string.IsNullOrEmpty(key)) throw new HttpError(400, "no id for " + provider);

			var user = (addProvider ? null : this.users.FirstOrDefault(u => (string)u["providerIds"][provider] == key))
				?? this.users.FirstOrDefault(u => (string)u["providerIds"]["device"] == deviceId);
			if (user == null)
			{
				user = new JObject
				{
					{ "_id", Guid.NewGuid().ToString("N").Substring(0, 24) },
					{ "providerIds", new JObject { { "device", deviceId } } },
					{ "friendInviteRewardList", new JArray() },
					{ "facebookInvitesAccepted", 0 },
					{ "facebookInvitesRewarded", 0 },
					{ "facebookRequests", new JArray() }
				};
				this.users.Add(user);
			}
			user["providerIds"][provider] = key;

			var token = Guid.NewGuid().ToString("N");
			this.tokens[token] = user;
			return new { token, version = SchemaVersion };
		}

		private JObject Authorized(HttpListenerRequest request)
		{
			JObject user;
			if (!this.tokens.TryGetValue(request.Headers[TokenHeader] ?? string.Empty, out user)) throw new HttpError(401, "bad token");
			return user;
		}

		/// <summary>
		/// The table is the data file wrapped as the game expects it; a missing file is a 404.
		/// </summary>
		private object GameData(string name)
		{
			var file = Path.Combine(this.dataFolder, name + ".json");
			if (!File.Exists(file)) throw new HttpError(404, "no game data " + name);
			return new JObject { { "_id", name }, { "name", name }, { "jsonFile", JToken.Parse(File.ReadAllText(file)) } };
		}

		private JObject CrossPromotion()
		{
			var game = new JObject
			{
				{ "Title", "Other Game" },
				{ "ImageUrl", this.BaseUrl + "images/OtherGame.png" },
				{ "PlayStoreUrl", "market://details?id=other.game" },
				{ "AppStoreUrl", "itms-apps://other.game" }
			};
			return new JObject { { "OtherGame", game } };
		}

		/// <summary>
		/// An existing inviter other than the caller credits both with the invite reward item: the
		/// store item unlocked by invites with the lowest requirement.
		/// </summary>
		private object RedeemInvite(JObject user, string inviterId)
		{
			var inviter = this.users.FirstOrDefault(u => (string)u["_id"] == inviterId);
			if (inviter == null || inviter == user) return new { status = "no such inviter" };

			var items = (JObject)JToken.Parse(File.ReadAllText(Path.Combine(this.dataFolder, "PurchasesJasonName.json")))["Items"];
			var reward = items.Properties().Where(p => (string)p.Value["LockType"] == "FacebookInvite")
				.OrderBy(p => (int)p.Value["LockProperty"]).First().Name;
			Credit(user, inviterId, reward, true);
			Credit(inviter, (string)user["_id"], reward, false);
			return new { status = "ok" };
		}

		private static void Credit(JObject user, string fromId, string reward, bool isInviteReward)
		{
			((JArray)user["friendInviteRewardList"]).Add(new JObject
			{
				{ "fromId", fromId }, { "rewardType", reward }, { "amount", 1 }, { "isInviteReward", isInviteReward }
			});
		}

		/// <summary>
		/// The token call hands out a session token; the other calls need it and are logged.
		/// </summary>
		private object Analytics(string path, string body, HttpListenerRequest request)
		{
			if (path == "users/public/install")
			{
				this.AnalyticsLog.Add(path + " " + body);
				return new JObject();
			}
			if (path == "users/public/token")
			{
				var token = Guid.NewGuid().ToString("N");
				this.analyticsTokens[token] = (string)JObject.Parse(body)["externalId"];
				return new { token };
			}
			if (!this.analyticsTokens.ContainsKey(request.Headers[TokenHeader] ?? string.Empty))
				throw new HttpError(401, "bad token");
			if (!Regex.IsMatch(path, "^users/(report/.+|batch/(report|set|overwrite)|set/.+|overwrite/.+|referrer/.+|purchase)$"))
				throw new HttpError(404, "no route " + path);
			this.AnalyticsLog.Add(path + " " + body);
			return new JObject();
		}

		/// <summary>A 1x1 PNG: the placeholder image of a promoted game.</summary>
		private static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

		private class HttpError : Exception
		{
			public readonly int Status;

			public HttpError(int status, string message) : base(message)
			{
				this.Status = status;
			}
		}
	}
}
