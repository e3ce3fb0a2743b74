/*
 * Keeps one persistent Unity object that logs the player into a game backend, caches the player's
 * game data, keeps it synced, registers for push notifications, loads cross-promotion images and
 * forwards analytics. Login posts the device id, plus the social id for Google or Apple, to a
 * provider endpoint, stores the returned token, and then fetches game data. Assigning GameData
 * sanitizes it, applies defaults and caches it in PlayerPrefs. Listeners queued through
 * DoWhenGotGameData are then notified, which also starts an analytics session and, when
 * ParseObvadorInterval is above zero, a chain of timed SyncData calls. Several requests react to
 * an unauthorized reply by clearing the token and logging in again. Subclasses must supply
 * BaseUrl, plus GameName, PackageName and AppGcmSenderId wherever the features reading them are
 * used, because the base getters throw.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using ValdaRix.Models;
using ValdaRix.Enums;
using ValdaRix.Extensions;
using ValdaRix.Singletons;
using ValdaRix.AppMan;
using HTTP;
using Soomla.Store;
using Analytics;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ValdaRix
{
    /// <summary>
    /// The constraints tie the three type arguments together: the game data type holds users of the
    /// first type, and each user carries data of the third type. The new() constraints let
    /// SanitizeGameData create an empty user and empty user data when either is absent.
    /// </summary>
    public class Obvador<PU, GD, PUD> : CodeGeneratedSingleton where PU : ObvadorUser<PUD>, new() where GD : GameDataModel<PU, PUD>, new() where PUD : ObvadorUserData, new()
    {
        /// <summary>
        /// These are PlayerPrefs keys. The token is stored under TOKEN only while KeepToken is
        /// true; SOCIAL_ID holds the last known social id, and GAME_DATA the JSON of the cached
        /// game data.
        /// </summary>
        protected const string TOKEN = "obvador_token";
        protected const string SOCIAL_ID = "social_user_id";
        protected const string GAME_DATA = "game_data";

        /// <summary>
        /// Login puts the device id and user id into the request body under these names.
        /// LogPurchase reads the order id and token from its purchaseData dictionary using the
        /// purchase names, and throws KeyNotFoundException if either key is absent.
        /// </summary>
        private const string USER_ID_FIELD = "userId";
        private const string DEVICE_ID_FIELD = "deviceId";
        private const string PURCHASE_TOKEN_FIELD = "purchaseToken";
        private const string PURCHASE_ORDER_ID_FIELD = "orderId";

        /// <summary>
        /// The token field is mirrored to PlayerPrefs when KeepToken is on. lastLoginProvider lets
        /// a later Login(null), such as a re-login after an unauthorized reply, reuse the provider
        /// last asked for.
        /// </summary>
        protected string token;
        protected string socialId;
        protected ObvadorProvider? lastLoginProvider;

        /// <summary>
        /// LoadCachedGameData and Logout write this field directly, skipping the caching that the
        /// GameData setter performs.
        /// </summary>
        protected GD _gameData;
        /// <summary>
        /// Listeners are grouped by sender. gameDataListeners receives each GameData passed to
        /// NotifyGameDataListeners. gameImageListeners holds one list per cross-promotion game
        /// name, each waiting for that game's sprite.
        /// </summary>
        protected EventListenersWithSenders<GD> gameDataListeners = new EventListenersWithSenders<GD>();
        protected EventListenersWithSenders<bool> syncListeners = new EventListenersWithSenders<bool>();
        protected Dictionary<string, EventListenersWithSenders<Sprite>> gameImageListeners = new Dictionary<string, EventListenersWithSenders<Sprite>>();

        protected bool isSyncingData;
        protected JsonSerializerSettings jsonSerializerSettings;
        /// <summary>
        /// This keeps the extra data of the last clicked notification, so that GetGameData can pass
        /// it to HandleNotification once fresh data arrives.
        /// </summary>
        protected Dictionary<string, object> notificationData;
        protected bool isNotificationsInitialized;

        /// <summary>
        /// Inspector switches. AutoSync gates the timed sync chain, and EditorAutoLogin makes Init
        /// log in with the device provider in the editor. LogResults makes LogPrefix non-empty,
        /// which is what lets Log, LogWarning and LogError print. ReportEventsInDevelopmentBuild
        /// lets ReportPurchase run in debug builds.
        /// </summary>
        public bool AutoSync;
        public bool EditorAutoLogin;
        public bool LogResults = true;
        public bool ReportEventsInDevelopmentBuild;
        public LogLevel FlurryLogLevel = LogLevel.CriticalOnly;
        
        /// <summary>
        /// Maps each cross-promotion game name to its sprite. It is created once, by the first
        /// SanitizeGameData call that sees CrossPromotion. A failed download stores null under its
        /// name.
        /// </summary>
        private Dictionary<string, Sprite> loadedGameImages;

        #region Obvador keys and urls - must override
        /// <summary>
        /// These getters throw unless a subclass overrides them. OneSignalGameId defaults to empty,
        /// which keeps InitPushNotifications from starting push. KeepToken decides whether the
        /// token survives a restart. IsSupportedOffline lets cached data reach listeners when a
        /// fetch fails. A ParseObvadorInterval above zero enables timed syncing.
        /// </summary>
        protected virtual string GameName { get { throw new NotImplementedException(); } }
        protected virtual string PackageName { get { throw new NotImplementedException(); } }
        protected virtual string AppGcmSenderId { get { throw new NotImplementedException(); } }
        protected virtual string OneSignalGameId { get { return string.Empty; } }
        protected virtual bool KeepToken { get { return true; } }
        protected virtual bool IsSupportedOffline { get { return true; } }
        protected virtual float ParseObvadorInterval { get { return 0; } }
        #endregion

        #region Analytics keys - optional override
        /// <summary>
        /// Optional analytics keys. Each default logs a warning on every read and returns empty. An
        /// empty AppMan key makes AppInstall skip install reporting, but StartSession still passes
        /// the key on.
        /// </summary>
        protected virtual string AppManApiKey
        {
            get
            {
                this.LogWarning("No AppMan api key");
                return string.Empty;
            }
        }

        protected virtual string FlurryAndroidKey
        {
            get
            {
                this.LogWarning("No Flurry Android api key");
                return string.Empty;
            }
        }

        protected virtual string FlurryiOSKey
        {
            get
            {
                this.LogWarning("No iOS Android api key");
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Hook called after each sync response that parsed without an exception. The argument says
        /// whether the server returned a user. The base does nothing.
        /// </summary>
        protected virtual void NotifySyncDataListeners(bool IsGotDataFromServer) { }

        #region Public URls generators
        /// <summary>
        /// Paths are appended to BaseUrl with no separator, so BaseUrl needs its own trailing
        /// slash. For provider google, Login yields BaseUrl + users/public/login/google, while Add
        /// and Remove use users/addProvider/google and users/removeProvider/google. Any other
        /// action throws ArgumentOutOfRangeException.
        /// </summary>
        protected string URL_POST_PROVIDER_ACTION(string provider, ProviderAction action)
        {
            switch (action)
            {
                case ProviderAction.Login: return string.Format("{0}users/public/login/{1}", this.BaseUrl, provider);
                case ProviderAction.Add: return string.Format("{0}users/addProvider/{1}", this.BaseUrl, provider);
                case ProviderAction.Remove: return string.Format("{0}users/removeProvider/{1}", this.BaseUrl, provider);
                default: throw new ArgumentOutOfRangeException("action");
            }
        }

        /// <summary>
        /// The client-log path includes GameName, so with logging on, every LogError that reaches
        /// SendClientLog reads that getter.
        /// </summary>
        protected string URL_SEND_CLIENT_LOG { get { return string.Format("{0}users/clientLog/{1}", this.BaseUrl, this.GameName); } }

        protected string URL_GET_GAME_DATA { get { return string.Format("{0}users/getMyUserData/", this.BaseUrl); } }

        protected string URL_SET_GAME_DATA { get { return string.Format("{0}users/syncData/", this.BaseUrl); } }

        /// <summary>
        /// CurrentPlatformProvider always returns Google, so this becomes BaseUrl + GameName +
        /// /buy/google, and the push registration path likewise contains google.
        /// </summary>
        protected string URL_PURCHASE_BUY { get { return string.Format("{0}{1}/buy/{2}", this.BaseUrl, GameName, this.CurrentPlatformProvider.ToString().ToLower()); } }

        protected string URL_FACEBOOK_LOGIN_HANDLER(string FbAccessToken) { return string.Format("{0}facebook/acceptRequests?access_token={1}", this.BaseUrl, FbAccessToken); }

        /// <summary>
        /// RegisterForPush requests this with GET and passes the push token, not the user id, as
        /// the last path segment.
        /// </summary>
        protected string URL_POST_REGISTER_PUSH(string registrationId)
        {
            return string.Format("{0}users/pushRegister/{1}/{2}", this.BaseUrl, this.CurrentPlatformProvider.ToString().ToLower(), registrationId);
        }
        #endregion

        #region Shared API properties and methods
        /// <summary>
        /// With KeepToken on, every read reloads the field from PlayerPrefs and every write saves
        /// it there, so the token survives a restart. With KeepToken off, only the field holds the
        /// token, and it is lost when the app closes.
        /// </summary>
        protected string Token
        {
            get
            {
                if (this.KeepToken) token = PlayerPrefs.GetString(TOKEN);
                return this.token;
            }
            set
            {
                this.token = value;
                if (this.KeepToken) PlayerPrefs.SetString(TOKEN, this.token);
            }
        }

        /// <summary>
        /// The id is resolved lazily, and only while the field is empty. An authenticated local
        /// social user wins; otherwise the id saved in PlayerPrefs is used. Any id found is saved
        /// for next time. An empty result makes Login fall back to the Device provider.
        /// </summary>
        protected string SocialId
        {
            get
            {
                if (string.IsNullOrEmpty(this.socialId))
                {
                    this.socialId = (Social.Active != null && Social.Active.localUser != null && Social.Active.localUser.authenticated) ?
                        Social.Active.localUser.id : PlayerPrefs.GetString(SOCIAL_ID, null);
                    if (!string.IsNullOrEmpty(this.socialId)) PlayerPrefs.SetString(SOCIAL_ID, this.socialId);
                }

                return this.socialId;
            }
        }

        /// <summary>
        /// Clears the in-memory login state and deletes every PlayerPrefs key, not only the ones
        /// this class writes, so the stored token and cached game data are also gone after a
        /// restart. Queued listeners and loaded images are kept.
        /// </summary>
        public virtual void Logout()
        {
            token = null;
            _gameData = null;
            lastLoginProvider = null;
            socialId = null;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// The setter runs SanitizeGameData, then SetDefaults, then writes the JSON to PlayerPrefs,
        /// so a subclass's defaults are part of the cached copy. Assigning null throws inside
        /// SanitizeGameData, because it reads LoggedInUser first.
        /// </summary>
        public virtual GD GameData
        {
            get
            {
                return this._gameData;
            }
            set
            {
                this._gameData = SanitizeGameData(value);
                this.SetDefaults(this._gameData);
                PlayerPrefs.SetString(GAME_DATA, JsonConvert.SerializeObject(this._gameData));
            }
        }

        /// <summary>
        /// A value of zero or below turns the timed sync chain off entirely.
        /// </summary>
        protected bool IsParseObvador { get { return ParseObvadorInterval > 0; } }

        /// <summary>
        /// The settings are created on first use and then reused. Defaults and nulls are left out,
        /// unknown members are skipped, and references are tracked with ids. Member errors are
        /// routed to OnJsonDeserializeError, which may mark them as handled.
        /// </summary>
        public virtual JsonSerializerSettings JsonSerializerSettings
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
                    Error = OnJsonDeserializeError
                });
            }
        }

        /// <summary>
        /// The prefix also acts as the logging switch. With LogResults off it is empty, and Log,
        /// LogWarning and LogError print only when forced.
        /// </summary>
        protected string LogPrefix { get { return this.LogResults ? "<color=teal>[Obvador]</color>" : string.Empty; } }

        /// <summary>
        /// Compared with the version in each login response. A mismatch only logs a forced warning;
        /// login carries on.
        /// </summary>
        public virtual int SchemaVersion { get { return 1; } }
        #endregion

        #region Abstract fields
        public virtual string BaseUrl { get { throw new NotImplementedException(); } }
        #endregion

        #region Computed properties
        /// <summary>
        /// Logged in means a non-empty token plus game data that has a user. SanitizeGameData
        /// creates a user whenever one is absent, so after startup any cached game data combined
        /// with a stored token counts as logged in, even offline.
        /// </summary>
        public bool IsLoggedIn { get { return !string.IsNullOrEmpty(this.Token) && this.GameData != null && this.GameData.LoggedInUser != null; } }
        /// <summary>
        /// Device login counts only when the user's providerIds has a device entry. Login then
        /// links a social provider with Add instead of starting a new login.
        /// </summary>
        public bool IsLoggedInWithDevice { get { return this.IsLoggedIn && this.LoggedInUser.providerIds != null && !string.IsNullOrEmpty(this.LoggedInUser.providerIds.device); } }
        /// <summary>
        /// Returns Google on every platform, so it is the default login provider and the platform
        /// segment in the purchase and push URLs.
        /// </summary>
        public ObvadorProvider CurrentPlatformProvider { get { return ObvadorProvider.Google; } }
        #endregion

        #region Properties shortcuts
        /// <summary>
        /// Shortcut into GameData. Reading it while GameData is null throws NullReferenceException,
        /// so callers check IsLoggedIn first. Only SyncData uses the private setter.
        /// </summary>
        public PU LoggedInUser
        {
            get
            {
                return this.GameData.LoggedInUser;
            }
            private set
            {
                this.GameData.LoggedInUser = value;
            }
        }

        protected static Obvador<PU, GD, PUD> Instance
        {
            get
            {
                return UnitySingleton.GetSynchronousCodeGeneratedInstance<Obvador<PU, GD, PUD>>();
            }
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Init runs once the base class has registered this object as the single instance.
        /// </summary>
        protected override void InitAfterRegisteringAsSingleInstance()
        {
            base.InitAfterRegisteringAsSingleInstance();

            Init();
        }

        protected override bool DontDestroySingleton
        {
            get { return true; }
        }

        /// <summary>
        /// Syncs one last time when the app quits, or goes to the background through
        /// OnApplicationPause; the editor is skipped. SyncData(false) means an unauthorized or
        /// failed sync here is not retried.
        /// </summary>
        protected void OnApplicationQuit()
        {
            if (this.IsLoggedIn && !Application.isEditor)
            {
                this.Log("Syncing data on app quit");
                this.ReportEvent("OnApplicationQuit");
                this.SyncData(false);
            }
        }

        public void OnApplicationPause(bool pause)
        {
            // Resuming, when pause is false, does nothing; only going to the background syncs.
            if (pause) OnApplicationQuit();
        }

        /// <summary>
        /// Cached data is loaded before the IsLoggedIn check, so a stored token plus cached data
        /// leads straight to a server refresh. Push is initialised without auto-registration, which
        /// leaves registration to GetGameData after data arrives.
        /// </summary>
        protected void Init()
        {
            DontDestroyOnLoad(this);

            this.AppInstall();
            this.LoadCachedGameData();
            this.InitPushNotifications(false);

            if (this.IsLoggedIn)
            {
                this.GetGameData();
            }
            else if (Application.isEditor && this.EditorAutoLogin)
            {
                // In the editor with no session, this waits and then logs in with the device
                // provider. It checks IsLoggedIn again in case a login finished during the wait.
                this.WaitAndDo(1f, () =>
                {
                    if (!this.IsLoggedIn)
                    {
                        this.Log("EDITOR: Auto login..");
                        this.Login(ObvadorProvider.Device);
                    }
                });
            }
        }

        /// <summary>
        /// Prints with the prefix when LogResults is on. When forced with logging off, the prefix
        /// is empty and the message is printed without it.
        /// </summary>
        public void Log(string message, bool force = false)
        {
            if (!string.IsNullOrEmpty(this.LogPrefix) || force) Debug.Log(string.Format("{0} {1}", this.LogPrefix, message));
        }

        public void LogWarning(string message, bool force = false)
        {
            if (!string.IsNullOrEmpty(this.LogPrefix) || force) Debug.LogWarning(string.Format("{0} {1}", this.LogPrefix, message));
        }

        public void LogError(string message, bool force = false)
        {
            this.LogError(string.Empty, message, force);
        }

        /// <summary>
        /// Writes to the console as a warning, not an error, and also posts the scope and message
        /// to the server through SendClientLog. Both happen only when logging is on or the call is
        /// forced.
        /// </summary>
        public void LogError(string scope, string message, bool force = false)
        {
            if (!string.IsNullOrEmpty(this.LogPrefix) || force)
            {
                Debug.LogWarning(string.Format("{0} <color=red>ERROR:</color> {1}: {2}", this.LogPrefix, scope, message));
                this.SendClientLog(scope, message);
            }
        }

        /// <summary>
        /// Fire-and-forget: the reply is parsed and a false result is ignored. Exceptions go to
        /// Debug.LogException, which does not post another client log.
        /// </summary>
        protected void SendClientLog(string scope, string message)
        {
            var requestBody = new ClientLogDTO
            {
                tag = scope,
                message = message
            };

            Request.Post(this.URL_SEND_CLIENT_LOG, requestBody, this.Token, this.LogPrefix)
                .Send(requestResponse =>
                {
                    try
                    {
                        var response = requestResponse.ParseRequestResponse<BooleanResult>(this.JsonSerializerSettings, this.LogPrefix);
                        if (response != null && !response.result)
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                });
        }

        /// <summary>
        /// Restores the last game data from PlayerPrefs, with the same sanitizing and defaults as
        /// the setter but without saving it again. Corrupt or null JSON is caught and logged, and
        /// _gameData stays as it was.
        /// </summary>
        protected void LoadCachedGameData()
        {
            try
            {
                var gameDataJSON = PlayerPrefs.GetString(GAME_DATA);
                if (!string.IsNullOrEmpty(gameDataJSON))
                {
                    this._gameData = SanitizeGameData(JsonConvert.DeserializeObject<GD>(gameDataJSON, this.JsonSerializerSettings));
                    this.SetDefaults(this._gameData);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        protected void CacheGameData()
        {
            try
            {
                PlayerPrefs.SetString(GAME_DATA, JsonConvert.SerializeObject(this.GameData));
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        /// <summary>
        /// Guarantees that a user and user data exist, creating empty ones if needed, so later code
        /// can read LoggedInUser.UserData without null checks. Cross-promotion images load only the
        /// first time data with CrossPromotion is seen, because loadedGameImages stays non-null
        /// afterwards. Games that appear in later data get no images.
        /// </summary>
        protected virtual GD SanitizeGameData(GD gameData)
        {
            if (gameData.LoggedInUser == null) gameData.LoggedInUser  = new PU();
            if (gameData.LoggedInUser.UserData == null) gameData.LoggedInUser.UserData = new PUD();

            if (gameData.CrossPromotion != null && loadedGameImages == null)
            {
                loadedGameImages = new Dictionary<string, Sprite>();

                foreach (var kvp in gameData.CrossPromotion)
                {
                    // A game with an ImageUrls list gets one url picked by GetRandomItem on each
                    // load; otherwise its single ImageUrl is used.
                    var imageUrl = (kvp.Value.ImageUrls != null) ?
                        kvp.Value.ImageUrls.GetRandomItem() : kvp.Value.ImageUrl;

                    this.StartCoroutine(this.LoadGameImage(kvp.Key, imageUrl, (gameName, sprite) =>
                        {
                            // Null sprites from failed downloads are stored and passed to
                            // listeners as well. ShowOtherGames relies on those nulls to tell when
                            // nothing can be shown.
                            loadedGameImages.Add(gameName, sprite);
                            if (this.gameImageListeners.ContainsKey(gameName))
                            {
                                this.gameImageListeners[gameName].NotifyListeners(sprite);
                            }
                        }));
                }
            }

            return gameData;
        }

        /// <summary>
        /// Downloads one image with WWW and waits for it to finish; without a callback the result
        /// is discarded. A failed download logs an error, which also posts a client log, and
        /// reports null. Otherwise the whole texture becomes a sprite pivoted at its centre.
        /// </summary>
        IEnumerator LoadGameImage(string gameName, string imageUrl, Action<string, Sprite> OnImageLoaded = null)
        {
            var image = new WWW(imageUrl);
            yield return image;

            if (OnImageLoaded != null)
            {
                if (!string.IsNullOrEmpty(image.error))
                {
                    this.LogError(image.error);
                    OnImageLoaded(gameName, null);
                }
                else
                {
                    OnImageLoaded(gameName, Sprite.Create(image.texture, new Rect(0, 0, image.texture.width, image.texture.height), Vector2.one * 0.5f));
                }
            }
        }

        /// <summary>
        /// Hook for subclasses to fill in absent fields. It runs after sanitizing, on every
        /// GameData assignment and when the cache is loaded.
        /// </summary>
        protected virtual void SetDefaults(GD gameData) { }

        /// <summary>
        /// Only warns when the server schema differs; the warning is forced, so it prints even with
        /// logging off. Nothing is blocked.
        /// </summary>
        private void CheckSchemaCompatibility(int serverVersion)
       {
           if (serverVersion != this.SchemaVersion)
           {
               this.LogWarning(string.Format("Schema compatibility check failed, server version: {0}, client version: {1}", serverVersion, this.SchemaVersion), true);
           }
       }

       /// <summary>
       /// Runs on every delivery of game data. Listeners come first, then StartSession, which reads
       /// LoggedInUser._id, then StartAutoSync. A session start is therefore reported after every
       /// fetch, not only the first.
       /// </summary>
       protected virtual void NotifyGameDataListeners()
       {
           this.Log("Notifing game data listeners...");
           this.gameDataListeners.NotifyListeners(this.GameData);

           this.StartSession();
           this.StartAutoSync();
       }

        /// <summary>
        /// Posts the login parameters without a token. On success the token is stored and game data
        /// is fetched, which then notifies listeners, including the one-time listener Login added
        /// for onLoggedIn. Errors other than a conflict go to onError.
        /// </summary>
        protected void DoLogin(ObvadorProvider provider, Dictionary<string, object> parameters, Action<Exception> onError = null, ProviderAction? providerAction = null)
       {
           // Provider names are the lower-cased enum names, so Device becomes device in the URL.
           var providerName = provider.ToString().ToLower();
           var action = providerAction ?? ProviderAction.Login;

           var url = this.URL_POST_PROVIDER_ACTION(providerName, action);

           Request.Post(url, parameters, null, this.LogPrefix)
               .Send(requestResponse =>
               {
                   Debug.Log("got here");
                   try
                   {
                       var response = requestResponse.ParseRequestResponse<LoginResponseModel>(this.JsonSerializerSettings, this.LogPrefix);
                       // The token must be stored before GetGameData, because that request sends
                       // it.
                       this.Token = response.token;
                       this.CheckSchemaCompatibility(response.version);
                       this.GetGameData();
                   }
                   catch (HttpConflictException)
                   {
                       if (!IsLoggedIn)
                       {
                           // The retry passes the resolved action, so an Add keeps linking the
                           // provider rather than turning into a plain Login.
                           DoLogin(provider, parameters, onError, action);
                       }
                   }
                   catch (Exception ex)
                   {
                       Debug.LogException(ex);
                       if (onError != null) onError(ex);
                   }
               });
        }

       /// <summary>
       /// Periodic sync runs only when ParseObvadorInterval is above 0. isSyncingData is set while
       /// the chain's next sync is scheduled, so a call meanwhile only warns. The chain then
       /// continues solely from SyncData's success path.
       /// </summary>
       protected void StartAutoSync()
       {
           if (this.IsParseObvador)
           {
               if (!this.isSyncingData)
               {
                   this.WaitFixedIntervalAndSyncData();
               }
               else
               {
                   this.LogWarning("Tried to initiate syncing process when one has already been initiated");
               }
           }
       }

       /// <summary>
       /// Collects app and device properties for the analytics session. Device details are left out
       /// in the editor, and socialId is added only when it is known. StartSession passes this
       /// method as a callback to AppManAPI.StartSession.
       /// </summary>
       protected virtual void ReportSystemPropertiesToAppMan()
       {
           var properties = new Dictionary<string, object>
           {
               { "version", Application.version },
               { "platform", Application.platform.ToString() },
               { "installMode", Application.installMode.ToString() },
               { "isMobilePlatform", Application.isMobilePlatform.ToString() },
               { "isConsolePlatform", Application.isConsolePlatform.ToString() }
           };

           if (!Application.isEditor)
           {
               properties.Add("operatingSystem", SystemInfo.operatingSystem);
               properties.Add("deviceModel", SystemInfo.deviceModel);
               properties.Add("deviceType", SystemInfo.deviceType.ToString());
           }

           if (!string.IsNullOrEmpty(SocialId)) properties.Add("socialId", SocialId);

           this.SetProperties(properties);
       }

       /// <summary>
       /// Fetches the user's game data using the current token. Fresh data replaces GameData; push
       /// ids are then registered if push was initialised, and a pending notification is handled.
       /// An unauthorized reply clears the token and starts Login(null) with the last provider,
       /// whose own GetGameData then runs this flow again.
       /// </summary>
       protected void GetGameData()
       {
           Request.Get(this.URL_GET_GAME_DATA, token: this.Token, logPrefix: this.LogPrefix)
               .Send(requestResponse =>
               {
                   // Set only when fresh data arrived. The finally block uses it to choose between
                   // notifying listeners and showing the connectivity popup.
                   var tryContinueWithGame = false;
                   try
                   {
                       var gameData = requestResponse.ParseRequestResponse<GD>(this.JsonSerializerSettings, this.LogPrefix);
                       if (gameData != null)
                       {
                           tryContinueWithGame = true;
                           this.GameData = gameData;

                           if (this.isNotificationsInitialized)
                           {
                               // Every successful fetch asks the push service for its ids again
                               // and registers the push token on the server.
                               OneSignal.GetIdsAvailable((id, pushToken) =>
                               {
                                   this.RegisterForPush(id, pushToken);
                               });
                               OneSignal.RegisterForPushNotifications();
                           }

                           // notificationData is not cleared here, so the same notification is
                           // handled again after each later successful fetch.
                           if (this.notificationData != null) this.HandleNotification();
                       }
                       else
                       {
                           this.LogWarning("Didn't get new game data");
                       }
                   }
                   catch (UnauthorizedAccessException)
                   {
                       this.LogWarning("GetGameData: Token was invalid - Logging in again...");
                       this.Token = null;
                       this.Login(null);
                   }
                   catch (Exception ex)
                   {
                       this.LogError(ex.ToString());
                   }
                   finally
                   {
                       // This runs on every outcome, including a rejected token. Listeners may
                       // therefore get the cached GameData before a re-login finishes; with none
                       // they wait. The re-login's own GetGameData then notifies them again. While
                       // one is under way (Token cleared), the no-connectivity popup is not shown.
                       if (tryContinueWithGame || (this.IsSupportedOffline && this.GameData != null))
                       {
                           this.NotifyGameDataListeners();
                       }
                       else if (!string.IsNullOrEmpty(this.Token))
                       {
                           this.ShowNoConnectivityPopupMessage();
                       }
                   }
               });
       }

        /// <summary>
        /// Override to change how a failed fetch is reported. GetGameData calls this only while a
        /// token is set.
        /// </summary>
        protected virtual void ShowNoConnectivityPopupMessage()
        {
            PopUpMessage.Show("Error", "No internet connection.");
        }

        /// <summary>
        /// Hook for notification data. It is called with notificationData set, both when a
        /// notification is clicked and after game data arrives.
        /// </summary>
        protected virtual void HandleNotification()
        {

        }

        /// <summary>
        /// Registers the push token on the server; an empty token only logs a warning. An
        /// unauthorized reply clears the token. If retry is true, it logs in again and repeats the
        /// registration once with retry false, so a second rejection ends there.
        /// </summary>
        protected void RegisterForPush(string userId, string pushToken, bool retry = true)
       {
           if (!string.IsNullOrEmpty(pushToken))
           {
               this.Log(string.Format("Registered for push notifications - UserId: {0}, PushToken: {1}", userId, pushToken));
               Request.Get(this.URL_POST_REGISTER_PUSH(pushToken), token: this.Token, logPrefix: this.LogPrefix)
                   .Send(requestResponse =>
                   {
                       try
                       {
                           var response = requestResponse.ParseRequestResponse<RegisterPushResponseModel>(this.JsonSerializerSettings, this.LogPrefix);
                           this.Log("Registration result: " + response.success);
                       }
                       catch (UnauthorizedAccessException)
                       {
                           this.LogWarning("RegisterForPush: Token was invalid - Logging in again...");
                           this.Token = null;

                           if (retry)
                           {
                               // Login adds this as a one-time game data listener, so the
                               // registration runs after the re-login's data has arrived.
                               Action onLoggedIn = () =>
                               {
                                   this.RegisterForPush(userId, pushToken, false);
                               };

                               this.Login(null, onLoggedIn, ex =>
                               {
                                   this.LogError("Failed to re-login: " + ex.Message);
                               });
                           }
                       }
                       catch (Exception ex)
                       {
                           Debug.LogException(ex);
                       }
                   });
           }
           else
           {
               this.LogWarning("No push token was registererd");
           }
       }

       /// <summary>
       /// The flag is set only when AutoSync is on, and cleared when the wait ends. With AutoSync
       /// off nothing is scheduled, and a later StartAutoSync can still start the chain. A sync
       /// outside the chain (a pause, a forced sync) adds no second chain. Each wait starts after
       /// the previous response, so an interval of 30 gives a period of 30 plus the round trip.
       /// </summary>
       protected void WaitFixedIntervalAndSyncData()
       {
           if (this.AutoSync && !this.isSyncingData)
           {
               this.isSyncingData = true;
               this.WaitAndDo(this.ParseObvadorInterval, () =>
               {
                   this.isSyncingData = false;
                   this.SyncData();
               });
           }
       }

       /// <summary>
       /// Stores the clicked notification's extra data so it is still available when game data
       /// arrives. Non-null data is also handled immediately.
       /// </summary>
       private void HandleNotificationClick(string message, Dictionary<string, object> additionalData, bool isActive)
       {
           this.notificationData = additionalData;
           if (this.notificationData != null) this.HandleNotification();
       }

        /// <summary>
        /// Only errors whose message contains "into type", checked case-insensitively, are marked
        /// handled, so deserialization skips that member. Every other error still logs a warning
        /// and then propagates from the deserialize call.
        /// </summary>
        protected virtual void OnJsonDeserializeError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs e)
        {
            LogWarning("Error deserializing json object member: " + e.ErrorContext.Member);

            // Only thing we can do is ignore, because we cant rely on the version
            if (e.ErrorContext.Error.Message.ToLower().Contains("into type"))
            {
                e.ErrorContext.Handled = true;
                LogWarning("Ignoring to continue with game..");
            }
        }

        /// <summary>
        /// Flurry takes string pairs. A Dictionary&lt;string, string&gt; is passed as it is; any
        /// other value, including a dictionary of other types, becomes a single "value" entry built
        /// with ToString. For example, ReportEvent("Login", "Google") sends value=Google.
        /// </summary>
        private EventRecordStatus ReportFlurryEvent(string eventName, object parameters = null)
        {
            return (parameters == null) ? Flurry.Instance.LogEvent(eventName) :
                Flurry.Instance.LogEvent(eventName, parameters as Dictionary<string, string> ?? new Dictionary<string, string> { { "value", parameters.ToString() } });
        }

        /// <summary>
        /// Initialises the push service at most once, and only when both the app id and the sender
        /// id are non-empty. With an empty OneSignalGameId the sender id getter is never read.
        /// Clicks are routed to HandleNotificationClick.
        /// </summary>
        public void InitPushNotifications(bool autoRegister)
        {
            if (!this.isNotificationsInitialized && !string.IsNullOrEmpty(this.OneSignalGameId) && !string.IsNullOrEmpty(this.AppGcmSenderId))
            {
                OneSignal.Init(this.OneSignalGameId, this.AppGcmSenderId, this.HandleNotificationClick, autoRegister);
                this.isNotificationsInitialized = true;
            }
        }
        #endregion

        #region API Implementation

        /// <summary>
        /// Chooses a provider and an action, then delegates to DoLogin. An explicit provider wins,
        /// then the last one used, then the platform's. The choice is remembered before any
        /// fallback, so falling back to Device because the social id is empty does not replace it.
        /// </summary>
        public void Login(ObvadorProvider? provider = null, Action onLoggedIn = null, Action<Exception> onError = null)
        {
            provider = provider ?? lastLoginProvider ?? CurrentPlatformProvider;
            lastLoginProvider = provider.Value;
            
            if (string.IsNullOrEmpty(this.SocialId)) provider = ObvadorProvider.Device;

            // Example: logged in with a device and asked for Google with a known social id gives
            // Add, which links Google to the existing account. Asking for Device, or not yet being
            // logged in with a device, gives Login.
            var action = (this.IsLoggedInWithDevice && (provider != ObvadorProvider.Device)) ? ProviderAction.Add : ProviderAction.Login;

            // onLoggedIn becomes a one-time game data listener, so it runs on the next
            // NotifyGameDataListeners, whatever request delivered that data. The login event is
            // reported only when a callback is given.
            if (onLoggedIn != null)
            {
                this.ReportEvent("Login", provider.Value.ToString());

                this.gameDataListeners.AddListenerWithSender(this, d => onLoggedIn(), true);

            }

            // Every provider sends the device id. Google and Apple also send the social id as
            // userId.
            var parameters = new Dictionary<string, object>
            {
                { DEVICE_ID_FIELD, DeviceId }
            };

            if (provider != null)
            {
                switch (provider.Value)
                {
                    case ObvadorProvider.Device:

                        this.DoLogin(provider.Value, parameters, onError, action);
                        break;

                    case ObvadorProvider.Google:
                    case ObvadorProvider.Apple:

                        parameters.Add(USER_ID_FIELD, this.SocialId);
                        this.DoLogin(provider.Value, parameters, onError, action);
                        break;
                    // Any provider other than Device, Google or Apple logs an error and passes a
                    // NotImplementedException to onError; no request is sent.
                    default:
                        var error = "No login implementation for provider: " + provider;
                        this.LogError(error);
                        if (onError != null) onError(new NotImplementedException(error));
                        break;
                }
            }
        }

        /// <summary>
        /// In the editor the id is the machine name plus the OS user name, so editor logins differ
        /// per machine and per user. On a device it is SystemInfo.deviceUniqueIdentifier.
        /// </summary>
        protected string DeviceId
        {
            get
            {
                return Application.isEditor
                    ? SystemInfo.deviceName + " : " + Environment.UserName
                    : SystemInfo.deviceUniqueIdentifier;
            }
        }

        /// <summary>
        /// Runs the action at once if GameData exists, cached data included. Otherwise it is queued
        /// until the next notification, by default for one call only. A null delivery logs an error
        /// instead of calling the action.
        /// </summary>
        public void DoWhenGotGameData(object sender, Action<GD> whatToDoWithGameData, bool isOneTime = true)
        {
            if (this.GameData != null)
            {
                whatToDoWithGameData(this.GameData);
            }
            else
            {
                this.gameDataListeners.AddListenerWithSender(sender, (data) =>
                {
                    if (data != null) whatToDoWithGameData(data);
                    else this.LogError("No game data!");
                }, isOneTime);
            }
        }

        /// <summary>
        /// Caches locally first, then sends only the user data. Unauthorized leads to one re-login
        /// and retry. Any other failure, with retry true, schedules one retry through
        /// WaitAndDo(7f). Both retries pass retry false.
        /// </summary>
        public void SyncData(bool retry = true)
        {
            if (this.IsLoggedIn)
            {
                this.CacheGameData();

                var parameters = new
                {
                    userData = this.GameData.LoggedInUser.UserData
                };

                Request.Put(this.URL_SET_GAME_DATA, parameters, token: this.Token, logPrefix: this.LogPrefix).Send(requestResponse =>
                {
                    try
                    {
                        var loggedInUser = requestResponse.ParseRequestResponse<PU>(this.JsonSerializerSettings, this.LogPrefix);
                        if (loggedInUser != null)
                        {
                            loggedInUser.UserData = this.LoggedInUser.UserData; // Don't overwrite current userData with old server one.
                            this.LoggedInUser = loggedInUser;
                        }

                        this.NotifySyncDataListeners(loggedInUser != null);
                        // Retries that succeed also reach this call, so a chain interrupted by an
                        // error resumes here.
                        this.WaitFixedIntervalAndSyncData();

                    }
                    catch (UnauthorizedAccessException)
                    {
                        this.LogWarning("SyncData: Token was invalid - logging in again...");
                        this.Token = null;

                        if (retry)
                        {
                            Action onLoggedIn = () =>
                            {
                                this.SyncData(false);
                            };

                            this.Login(null, onLoggedIn, ex =>
                            {
                                this.LogError("Failed to re-login: " + ex.Message);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        this.LogWarning("Sync error: " + ex.ToString());

                        if (retry)
                        {
                            // The single retry passes retry false, so a second failure is only
                            // logged.
                            this.WaitAndDo(7f, () => this.SyncData(false));
                        }
                    }
                });
            }
            else
            {
                this.LogWarning("Tried to sync when not logged in");
            }
        }

        /// <summary>
        /// Sends the store purchase to the server for this game and platform. onSuccess runs only
        /// when the reply parses to a non-null string. Failures are logged to the console and not
        /// retried.
        /// </summary>
        public void LogPurchase(string productId, Dictionary<string, string> purchaseData, Action onSuccess = null)
        {
            var parameters = new PurchaseRequestModel
            {
                packageName = this.PackageName,
                productId = productId,
                orderId = purchaseData[PURCHASE_ORDER_ID_FIELD],
                token = purchaseData[PURCHASE_TOKEN_FIELD]
            };

            Request.Post(this.URL_PURCHASE_BUY, parameters, this.Token, this.LogPrefix).Send(requestResponse =>
            {
                try
                {
                    var result = requestResponse.ParseRequestResponse<string>(this.JsonSerializerSettings, this.LogPrefix);
                    if (result != null)
                    {
                        if (onSuccess != null) onSuccess();
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            });
        }

        /// <summary>
        /// Sends the access token to the server. An unauthorized reply clears the token and logs in
        /// again, but this request is not repeated.
        /// </summary>
        public void FacebookLoginHandler(string fbAccessToken)
        {
            Request.Get(this.URL_FACEBOOK_LOGIN_HANDLER(fbAccessToken), token: this.Token, logPrefix: this.LogPrefix).Send(requestResponse =>
            {
                try
                {
                    requestResponse.ParseRequestResponse<object>(null, this.LogPrefix, true);
                    this.Log("FacebookLoginHandler OK");
                }
                catch (UnauthorizedAccessException)
                {
                    this.LogWarning("FacebookLoginHandler: Token was invalid - Logging in again...");
                    this.Token = null;
                    this.Login();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            );
        }
        #endregion

        /// <summary>
        /// Hands over a loaded sprite at once; it may be null if that download failed. Otherwise it
        /// queues a one-time listener under the game name, which SanitizeGameData's loader notifies
        /// when that image finishes.
        /// </summary>
        public void DoWithGameImage(object sender, string gameName, Action<Sprite> onGotGameImage)
        {
            if (this.loadedGameImages != null && loadedGameImages.ContainsKey(gameName))
            {
                onGotGameImage(loadedGameImages[gameName]);
            }
            else
            {
                if (!gameImageListeners.ContainsKey(gameName))
                {
                    gameImageListeners.Add(gameName, new EventListenersWithSenders<Sprite>());
                }

                gameImageListeners[gameName].AddListenerWithSender(sender, onGotGameImage, true);
            }
        }

        /// <summary>
        /// Opens the popup and fills it only if it has no items yet; a popup that already has items
        /// is just resized. Filling waits for game data and shows a single random cross-promotion
        /// game, unless that game is this one.
        /// </summary>
        public T ShowOtherGames<T>(string title = "Other games by Prirovel", string closeButtonText = "X", bool isMaximize = false, Action noGamesAction = null) where T : CrossPromotionPopUp
        {
            var popUp = PopUpMessage.Show<T>(title, closeButtonText: closeButtonText);

            if (popUp.ItemsRect.childCount == 0)
            {
                this.DoWhenGotGameData(popUp, gameData =>
                {
                    if (gameData.CrossPromotion != null)
                    {
                        if (isMaximize)
                            popUp.Maximize();
                        else
                            popUp.RestoreToOriginalSize();

                        // Image height is the screen height scaled by the popup's anchor span and
                        // the items parent's top anchor. For example, 1024 pixels with anchors 0.1
                        // to 0.9 and a parent top of 0.9 gives 1024 × 0.8 × 0.9 ≈ 737 pixels.
                        var popUpHeight = (popUp.ParentRect.anchorMax.y - popUp.ParentRect.anchorMin.y);
                        var parentHeight = popUp.ItemsRect.parent.GetComponent<RectTransform>().anchorMax.y;
                        var imageHeight = Screen.currentResolution.height * popUpHeight * parentHeight;

                        // gamesToShow holds exactly one random game. If that game is this one, no
                        // image is added and the list height set below becomes zero.
                        var random = gameData.CrossPromotion.GetRandomItem();
                        var gamesToShow = new Dictionary<string, CrossPromotionGameModel> { { random.Key, random.Value } };
                        
                        foreach (var cross in gamesToShow)
                        {
                            if (cross.Key != this.GameName)
                            {
                                this.DoWithGameImage(popUp, cross.Key, sprite =>
                                {
                                    if (sprite != null)
                                    {
                                        popUp.AddGameImage(cross.Key, cross.Value.PlayStoreUrl, imageHeight, sprite, isMaximize);
                                    }
                                    else if (this.loadedGameImages.Count == gameData.CrossPromotion.Count)
                                    {
                                        if (this.loadedGameImages.All(l => l.Value == null))
                                        {
                                            Destroy(popUp.gameObject);
                                            if (noGamesAction != null) noGamesAction();
                                        }
                                    }
                                });
                            }
                        }

                        if (!isMaximize)
                        {
                            // For example, with one other game shown and a 768-pixel image, the
                            // list is 768 pixels high.
                            popUp.ItemsRect.sizeDelta = Vector2.up * imageHeight * gamesToShow.Count(g => g.Key != this.GameName);
                        }
                        // Scrolls to the top and snaps to a position after each scroll event.
                        popUp.ScrollRect.verticalNormalizedPosition = 1.0f;
                        popUp.ScrollRect.AddListener(EventTriggerType.Scroll, a =>
                        {
                            popUp.SnapToPosition();
                        });
                    }
                    else
                    {
                        if (noGamesAction != null) noGamesAction();
                    }
                }, true);
            }
            else
            {
                // For a reused popup, each item is resized to match isMaximize, without loading
                // images again.
                if (isMaximize)
                    popUp.Maximize();
                else
                    popUp.RestoreToOriginalSize();

                foreach (var item in popUp.ItemsRect.GetComponentsInChildren<RectTransform>())
                {
                    if (isMaximize)
                        item.Maximize();
                    else
                        popUp.RestoreOriginalImageSize(item);
                }
            }

            return popUp;
        }

        #region Analytics
        /// <summary>
        /// Reports the install only when an AppMan key is set; Flurry's log level is applied either
        /// way.
        /// </summary>
        public void AppInstall()
        {
            if (!string.IsNullOrEmpty(this.AppManApiKey))
                AppManAPI.Instance.AppInstall(this.AppManApiKey, this.DeviceId);

            Flurry.Instance.SetLogLevel(this.FlurryLogLevel);
        }

        /// <summary>
        /// Needs game data with a user, because it reads LoggedInUser._id. System properties are
        /// reported through the callback handed to AppManAPI.StartSession.
        /// </summary>
        protected void StartSession()
        {
            this.Log("StartSession");

            AppManAPI.Instance.StartSession(this.AppManApiKey, this.LoggedInUser._id, this.ReportSystemPropertiesToAppMan);

            Flurry.Instance.StartSession(this.FlurryiOSKey, this.FlurryAndroidKey);
            Flurry.Instance.LogAppVersion(Application.version);
            Flurry.Instance.LogUserID(LoggedInUser._id);
        }

        /// <summary>
        /// Sends the event to both analytics services. A Flurry status other than Recorded only
        /// produces a warning.
        /// </summary>
        public void ReportEvent(string eventName, object value = null)
        {
            this.Log("ReportEvent: " + eventName + " - " + value);

            AppManAPI.Instance.ReportEvent(eventName, value);
            var state = this.ReportFlurryEvent(eventName, value);
            if (state != EventRecordStatus.Recorded)
            {
                this.LogWarning(string.Format("Flurry evnt '{0}': {1}", eventName, state));
            }
        }

        /// <summary>
        /// AppMan receives the whole dictionary in one call, while Flurry receives one event per
        /// entry.
        /// </summary>
        public void ReportEvents(Dictionary<string, object> events)
        {
            this.Log("ReportEvents");
            AppManAPI.Instance.ReportEvents(events);
            foreach (var eventData in events)
            {
                var state = this.ReportFlurryEvent(eventData.Key, eventData.Value);
                if (state != EventRecordStatus.Recorded)
                {
                    this.LogWarning(string.Format("Flurry evnt '{0}': {1}", eventData.Key, state));
                }
            }
        }

        public void TriggerEvent(string EventName)
        {
            this.ReportEvent(EventName);
        }

        /// <summary>
        /// These property methods only log and forward to AppManAPI. Set and Overwrite differ only
        /// in which AppManAPI method they call.
        /// </summary>
        public void SetProperty(string propertyName, string value)
        {
            this.Log("SetProperty: " + propertyName + " - " + value);
            AppManAPI.Instance.SetProperty(propertyName, value);
        }

        public void SetProperties(Dictionary<string, object> properties)
        {
            this.Log("SetProperties");
            AppManAPI.Instance.SetProperties(properties);
        }

        public void OverwriteProperty(string propertyName, string value)
        {
            this.Log("OverwriteProperty: " + propertyName + " - " + value);
            AppManAPI.Instance.OverwriteProperty(propertyName, value);
        }

        public void OverwriteProperties(Dictionary<string, object> properties)
        {
            this.Log("OverwriteProperties");
            AppManAPI.Instance.OverwriteProperties(properties);
        }

        public void SetReferrer(string referrer)
        {
            this.Log("SetReferrer: " + referrer);
            AppManAPI.Instance.SetReferrer(referrer);
        }

        /// <summary>
        /// Runs in release builds, or in debug builds when ReportEventsInDevelopmentBuild is set.
        /// Only market purchases are reported, with the currency code fixed as USD.
        /// </summary>
        public void ReportPurchase(PurchasableVirtualItem item)
        {
            if (!Debug.isDebugBuild || this.ReportEventsInDevelopmentBuild)
            {
                this.Log("ReportPurchase: " + item.ItemId);

                var purchaseType = item.PurchaseType as PurchaseWithMarket;
                if (purchaseType != null)
                    this.ReportPurchase(item.ItemId, purchaseType.GetPriceAmount(), "USD");
            }
        }

        /// <summary>
        /// Reports to four places: an event named Purchased_ plus the sku, AppMan with the price's
        /// ToString text, OneSignal.SendPurchase, and FB.AppEvents.LogPurchase with the sku as a
        /// parameter. For sku gems, the event is Purchased_gems.
        /// </summary>
        public void ReportPurchase(string sku, float price, string currency)
        {
            if (!Debug.isDebugBuild || this.ReportEventsInDevelopmentBuild)
            {
                this.Log("ReportPurchase: " + sku);

                this.ReportEvent("Purchased_" + sku);
                AppManAPI.Instance.ReportPurchase(sku, price.ToString(), currency);
                OneSignal.SendPurchase(price);
                FB.AppEvents.LogPurchase(price, currency, new Dictionary<string, object> { { "sku", sku } });
            }
        }
        #endregion
    }
}
