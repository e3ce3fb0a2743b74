/*
 * Sends analytics calls to a remote HTTP service from a singleton. StartSession caches the API key
 * and user id and posts them to obtain a token. Every report and property method sends only when a
 * token is held; otherwise it calls RetryToStartSessionWithCachedData, which requests a token
 * again and replays the original call from the callback. AppInstall needs no token and reports
 * once per device, remembered through a PlayerPrefs key. Responses go through
 * Request.ParseRequestResponse, and any exception in a callback is logged as a warning, not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using ValdaRix.Singletons;
using ValdaRix.AppMan.Enums;
using HTTP;
using ValdaRix.AppMan.Models;
using ValdaRix;

namespace ValdaRix.AppMan
{
	public class AppManAPI : CodeGeneratedSingleton
	{
		protected const string APP_INSTALL = "appman_app_install";

		/// <summary>
		/// A null or empty EditorUrlOverride falls back to the built-in server. Every endpoint
		/// below appends its path with no separator, so an override without a trailing slash
		/// produces URLs like hostusers/report/x.
		/// </summary>
		private string APPMAN_SERVER_URL { get { return (string.IsNullOrEmpty(EditorUrlOverride)) ? "http://analytics-server.example/" : EditorUrlOverride; } }

		private string APPMAN_APP_INSTALL { get { return this.APPMAN_SERVER_URL + "users/public/install"; } }

		/// <summary>
		/// Set only by a StartSession response; HasToken gates every reporting call on it.
		/// </summary>
		private string token;

		private string APPMAN_GET_USER_TOKEN { get { return this.APPMAN_SERVER_URL + "users/public/token"; } }
		private string APPMAN_REPORT_PURCHASE { get { return this.APPMAN_SERVER_URL + "users/purchase"; } }
		private string APPMAN_SET_PROPERTIES { get { return this.APPMAN_SERVER_URL + "users/batch/set"; } }
		private string APPMAN_OVERWRITE_PROPERTIES { get { return this.APPMAN_SERVER_URL + "users/batch/overwrite"; } }
		private string APPMAN_REPORT_EVENTS { get { return this.APPMAN_SERVER_URL + "users/batch/report"; } }
		/// <summary>
		/// The name is concatenated into the path as given, so ReportEvent("level_up") posts to
		/// &lt;server&gt;users/report/level_up.
		/// </summary>
		private string APPMAN_REPORT_EVENT(string eventName)  { return this.APPMAN_SERVER_URL + "users/report/" + eventName; }
		private string APPMAN_SET_PROPERTY(string propName) { return this.APPMAN_SERVER_URL + "users/set/" + propName; }
		private string APPMAN_OVERWRITE_PROPERTY(string propName) { return this.APPMAN_SERVER_URL + "users/overwrite/" + propName; }
		private string APPMAN_SET_REFERRER(string referrer) { return this.APPMAN_SERVER_URL + "users/referrer/" + referrer; }
		protected bool HasToken { get { return !string.IsNullOrEmpty(this.token); } }
		protected override bool DontDestroySingleton { get { return true; } }

		private JsonSerializerSettings jsonSerializerSettings;
		/// <summary>
		/// Built once and then reused. Only the token request parses with these settings; the other
		/// calls pass no settings and ignoreResult: true.
		/// </summary>
		protected virtual JsonSerializerSettings JsonSerializerSettings
		{
			get
			{
				return this.jsonSerializerSettings ?? (this.jsonSerializerSettings = new JsonSerializerSettings
				{
					DefaultValueHandling = DefaultValueHandling.Ignore,
					ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
					MissingMemberHandling = MissingMemberHandling.Ignore,
					NullValueHandling = NullValueHandling.Ignore,
					ObjectCreationHandling = ObjectCreationHandling.Auto,
					PreserveReferencesHandling = PreserveReferencesHandling.All,
					ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
					TypeNameHandling = TypeNameHandling.None,
				});
			}
		}

		/// <summary>
		/// Kept from the last StartSession that passed validation, so token retries can reuse the
		/// key and user id.
		/// </summary>
		private string cachedAppManApiKey;
		private string cachedUserId;
		/// <summary>
		/// Becomes true in StartSession after validation and is never reset. Until then,
		/// RetryToStartSessionWithCachedData does nothing, so tokenless calls made before the first
		/// StartSession are dropped.
		/// </summary>
		private bool isInitialized;
		/// <summary>
		/// Blocks a second install post while one is in flight; both the success and the failure
		/// callback clear it.
		/// </summary>
		private bool isCallingReportInstall;

		public bool LogResults;
		public string EditorUrlOverride;
		/// <summary>
		/// An empty prefix means logging is off. Log, LogWarning and LogError print nothing when it
		/// is empty, and the same value is passed to Request as logPrefix.
		/// </summary>
		protected string LogPrefix { get { return this.LogResults ? "<color=olive>[AppMan]</color>" : string.Empty; } }

		/// <summary>
		/// Null until first read. After that it caches whether the PlayerPrefs key exists, so
		/// PlayerPrefs is not queried again unless the setter runs.
		/// </summary>
		private bool? didReportAppInstall;
		protected bool DidReportAppInstall
		{
			get { return this.didReportAppInstall ?? (didReportAppInstall = PlayerPrefs.HasKey(APP_INSTALL)).Value; }
			set
			{
				this.didReportAppInstall = value;
				// Only the key's presence is read back, so the stored integer does not matter.
				// Setting false deletes the key, so the next AppInstall reports again.
				if (value) PlayerPrefs.SetInt(APP_INSTALL, Consts.REWARDS_AMOUNT);
				else PlayerPrefs.DeleteKey(APP_INSTALL);
			}
		}

		// singletons
		public static AppManAPI Instance { get { return UnitySingleton.GetSynchronousCodeGeneratedInstance<AppManAPI>(); } }

		/// <summary>
		/// These three helpers print only when LogResults is on, each prefixing the coloured
		/// [AppMan] tag.
		/// </summary>
		protected void Log(string message)
		{
			if (!string.IsNullOrEmpty(this.LogPrefix))
				Debug.Log(string.Format("{0} {1}", this.LogPrefix, message));
		}

		protected void LogWarning(string message)
		{
			if (!string.IsNullOrEmpty(this.LogPrefix))
				Debug.LogWarning(string.Format("{0} {1}", this.LogPrefix, message));
		}

		protected void LogError(string message)
		{
			if (!string.IsNullOrEmpty(this.LogPrefix))
				Debug.LogError(string.Format("{0} {1}", this.LogPrefix, message));
		}

		/// <summary>
		/// Each tokenless call starts its own token request: N calls made before the first token
		/// arrives send N token requests, and each replays its own action once its token is stored.
		/// If a token request throws, its action is lost after the warning.
		/// </summary>
		private void RetryToStartSessionWithCachedData(Action onSessionStarted)
		{
			if (this.isInitialized) // check after session was wanted and the SDK was loaded
			{
				this.Log("Retry Start Sessions");

				if (!string.IsNullOrEmpty(this.cachedAppManApiKey) && !string.IsNullOrEmpty(this.cachedUserId))
					this.StartSession(this.cachedAppManApiKey, this.cachedUserId, onSessionStarted);
			}
		}

		public void AppInstall(string appManApiKey, string deviceId)
		{
			if (!isCallingReportInstall && !this.DidReportAppInstall)
			{
                this.isCallingReportInstall = true;
				// No token is needed here, because the install body carries the API key and device
				// id itself.
				Request.Post(this.APPMAN_APP_INSTALL, new AppInstallModel(appManApiKey, deviceId), logPrefix: this.LogPrefix).Send(requestResponse =>
                  {
                      try
                      {
                          Request.ParseRequestResponse<object>(requestResponse, logPrefix: this.LogPrefix, ignoreResult: true);
                          // The flag is persisted only after the response parses without throwing.
                          this.DidReportAppInstall = true;
                          this.isCallingReportInstall = false;
                      }
                      catch (Exception e)
                      {
                          this.LogWarning(e.ToString());
                          // A failed report may be sent again by a later call.
                          this.isCallingReportInstall = false;
                      }
                  });
			}
		}

		/// <summary>
		/// A null or empty key or user id only logs an error; nothing is cached or sent. Otherwise
		/// both values are cached and a token is requested. onSessionStarted runs only after the
		/// token is stored, and not at all if the request or parsing throws. A later call replaces
		/// the cache and overwrites the token when its response arrives.
		/// </summary>
		public void StartSession(string appManApiKey, string userId, Action onSessionStarted = null)
		{
			if (string.IsNullOrEmpty(appManApiKey))
			{
				this.LogError("Missing appManApiKey");
				return;
			}

			if (string.IsNullOrEmpty(userId))
			{
				this.LogError("Missing userId");
				return;
			}

			this.cachedAppManApiKey = appManApiKey;
			this.cachedUserId = userId;
			this.isInitialized = true;

			Request.Post(this.APPMAN_GET_USER_TOKEN, new UserTokenRequestModel(appManApiKey, userId), logPrefix: this.LogPrefix).Send(requestResponse =>
				{
					try
					{
						// If the response holds a null or empty token, HasToken stays false, so
						// later calls will request a token again.
						this.token = Request.ParseRequestResponse<UserTokenResponseModel>(requestResponse, this.JsonSerializerSettings, this.LogPrefix, false).token;

						if (onSessionStarted != null)
							onSessionStarted();
					}
					catch (Exception e)
					{
						this.LogWarning(e.ToString());
					}
				});
		}

		public void ReportEvent(string eventName, object value = null)
		{
			if (this.HasToken)
			{
				// With no value the body is null; otherwise value.ToString() is sent, so
				// ReportEvent("score", 42) sends value "42".
				Request.Post(this.APPMAN_REPORT_EVENT(eventName), value != null ? new EventValueModel(value.ToString()) : null, this.token, this.LogPrefix).Send(requestResponse =>
					{
						try
						{
							Request.ParseRequestResponse<object>(requestResponse, logPrefix: this.LogPrefix, ignoreResult: true);
						}
						catch (Exception e)
						{
							this.LogWarning(e.ToString());
						}
					});
			}
			else this.RetryToStartSessionWithCachedData(() => this.ReportEvent(eventName, value));
		}

		public void ReportEvents(Dictionary<string, object> events)
		{
			if (events != null && events.Count > 0)
			{
				if (this.HasToken)
				{
					// Each pair becomes a {key, value} object, so {"a":1,"b":2} is sent as an
					// array [{key:"a",value:1},{key:"b",value:2}].
					var body = events.Select(pair => new { key = pair.Key, value = pair.Value }).ToArray();

					Request.Post(this.APPMAN_REPORT_EVENTS, body, this.token, this.LogPrefix).Send(requestResponse =>
						{
							try
							{
								Request.ParseRequestResponse<object>(requestResponse, logPrefix: this.LogPrefix, ignoreResult: true);
							}
							catch (Exception e)
							{
								this.LogWarning(e.ToString());
							}
						});
				}
				else this.RetryToStartSessionWithCachedData(() => this.ReportEvents(events));
			}
			else this.LogWarning("No events were sent");
		}

		public void SetProperty(string propertyName, string value)
		{
			if (this.HasToken)
			{
				Request.Post(this.APPMAN_SET_PROPERTY(propertyName), new SetPropertyValueModel(value), this.token, this.LogPrefix).Send(requestResponse =>
					{
						try
						{
							Request.ParseRequestResponse<object>(requestResponse, logPrefix: this.LogPrefix, ignoreResult: true);
						}
						catch (Exception e)
						{
							this.LogWarning(e.ToString());
						}
					});
			}
			else this.RetryToStartSessionWithCachedData(() => this.SetProperty(propertyName, value));
		}

		public void SetProperties(Dictionary<string, object> properties)
		{
			if (properties != null && properties.Count > 0)
			{
				if (this.HasToken)
				{
					// Unlike ReportEvents, the dictionary itself is posted rather than being
					// converted to a key/value array.
					Request.Post(this.APPMAN_SET_PROPERTIES, properties, this.token, this.LogPrefix).Send(requestResponse =>
						{
							try
							{
								Request.ParseRequestResponse<object>(requestResponse, logPrefix: this.LogPrefix, ignoreResult: true);
							}
							catch (Exception e)
							{
								this.LogWarning(e.ToString());
							}
						});
				}
				else this.RetryToStartSessionWithCachedData(() => this.SetProperties(properties));
			}
			else this.LogWarning("No properties were sent");
		}

		public void OverwriteProperty(string propertyName, string value)
		{
			if (this.HasToken)
			{
				Request.Post(this.APPMAN_OVERWRITE_PROPERTY(propertyName), new SetPropertyValueModel(value), this.token, this.LogPrefix).Send(requestResponse =>
					{
						try
						{
							Request.ParseRequestResponse<object>(requestResponse, logPrefix: this.LogPrefix, ignoreResult: true);
						}
						catch (Exception e)
						{
							this.LogWarning(e.ToString());
						}
					});
			}
			else this.RetryToStartSessionWithCachedData(() => this.OverwriteProperty(propertyName, value));
		}

		/// <summary>
		/// Unlike SetProperties, this has no null or empty check, so an empty dictionary is still
		/// sent once a token exists.
		/// </summary>
		public void OverwriteProperties(Dictionary<string, object> properties)
		{
			if (this.HasToken)
			{
				Request.Post(this.APPMAN_OVERWRITE_PROPERTIES, properties, this.token, this.LogPrefix).Send(requestResponse =>
					{
						try
						{
							Request.ParseRequestResponse<object>(requestResponse, logPrefix: this.LogPrefix, ignoreResult: true);
						}
						catch (Exception e)
						{
							this.LogWarning(e.ToString());
						}
					});
			}
			else this.RetryToStartSessionWithCachedData(() => this.OverwriteProperties(properties));
		}

		public void SetReferrer(string referrer)
		{
			if (this.HasToken)
			{
				// The only GET call: the referrer travels in the URL path and there is no body.
				Request.Get(this.APPMAN_SET_REFERRER(referrer), token: this.token, logPrefix: this.LogPrefix).Send(requestResponse =>
					{
						try
						{
							Request.ParseRequestResponse<object>(requestResponse, logPrefix: this.LogPrefix, ignoreResult: true);
						}
						catch (Exception e)
						{
							this.LogWarning(e.ToString());
						}
					});
			}
			else this.RetryToStartSessionWithCachedData(() => this.SetReferrer(referrer));
		}

		public void ReportPurchase(string sku, string price, ECurrency eCurrency)
		{
			// Passes the enum member's name, produced by ToString, as the currency string.
			this.ReportPurchase(sku, price, eCurrency.ToString());
		}

		public void ReportPurchase(string sku, string price, string currency)
		{
			if (this.HasToken)
			{
				// Price stays a string and goes into the request model unchanged.
				Request.Post(this.APPMAN_REPORT_PURCHASE, new ReportPurchaseRequestModel(sku, price, currency), this.token, this.LogPrefix).Send(requestResponse =>
					{
						try
						{
							Request.ParseRequestResponse<object>(requestResponse, logPrefix: this.LogPrefix, ignoreResult: true);
						}
						catch (Exception e)
						{
							this.LogWarning(e.ToString());
						}
					});
			}
			else this.RetryToStartSessionWithCachedData(() => this.ReportPurchase(sku, price, currency));
		}
	}
}
