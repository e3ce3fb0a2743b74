/*
 * Wraps the Facebook SDK in one lazily created instance that puts init, login and the work needing
 * them in order. Callers hand an action to RunAfterInit, RunAfterLogin or RunAfterLogout, and it
 * waits in a single slot for that stage. CallFBInit, CallFBLogin and CallFBLogout then either
 * start the SDK call, whose callback later runs and clears the slot, or run the action at once
 * when the stage is already reached. Four flags keep a second FB.Init or FB.Login from starting
 * while one is running. Screenshot upload, Open Graph stories and objects, feed sharing, invites
 * and app events build on this, and FacebookLoginStateChange fires after each successful login and
 * each logout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;

internal class FacebookHelper
{
    /// <summary>
    /// Permission string passed to FB.Login.
    /// </summary>
    private const string FB_PERMISSIONS = "publish_actions";
    /// <summary>
    /// Namespace prefix joined to action and object type names in every Open Graph path built
    /// below.
    /// </summary>
    private const string FB_APP_NS = "prirovel";
    private const string FB_REQUEST_IDS = "request_ids";

    /// <summary>
    /// Object type fetched by PublishLevelCompleteStory, and also the story parameter key that
    /// carries the matched object's id.
    /// </summary>
    private const string FB_GRAPH_OBJECT_TYPE = "level";
    /// <summary>
    /// Key inside an object's "data" dictionary whose value is compared with the level number.
    /// </summary>
    private const string FB_GRAPH_OBJECT_FIELD = "[FIELD_NAME]";
    private const string FB_GRAPH_OBJECT_ID = "id";
    private const string FB_GRAPH_OBJECT_IS_SCRAPED = "is_scraped";
    private const string FB_GRAPH_ACTION = "[ACTION_NAME]";
    private const string FB_OBJECT_DATA = "data";
    private const string FB_EXPLICIT_SHARE = "fb:explicitly_shared";

    /// <summary>
    /// Created on the first read of Instance and kept for the rest of the run.
    /// </summary>
    private static FacebookHelper instance;

    /// <summary>
    /// Each slot holds at most one pending action; storing a new one replaces any that has not run
    /// yet, and each is set to null right after it runs.
    /// </summary>
    private System.Action OnInitCompleteEvent;
    private System.Action OnLoginCompleteEvent;
    private System.Action OnLogoutCompleteEvent;

    /// <summary>
    /// Filled by the first GetOpenGraphObjects call that gets a "data" list; from then on every
    /// call returns this list without a request, whatever type it asks for.
    /// </summary>
    private List<object> openGraphObjects;

    /// <summary>
    /// These flags track what this class started, apart from FB.IsLoggedIn and FB.IsInitialized;
    /// isLoggingIn and isInitializing only block a second concurrent call and are cleared by the
    /// matching callback.
    /// </summary>
    private bool isLoggingIn;
    private bool isLoggedIn;
    private bool isInitializing;
    private bool isInitialized;
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked without a null check while buttons add and
    /// remove handlers.
    /// </summary>
    public System.Action FacebookLoginStateChange = () => { };

    public FacebookHelper()
        : base()
    {
    }

    public static FacebookHelper Instance
    {
        get
        {
            return FacebookHelper.instance ?? (FacebookHelper.instance = new FacebookHelper());
        }
    }

    /// <summary>
    /// FB.Init calls this; the flags change before the pending action runs, so an action such as
    /// CallFBLogin sees isInitialized true and goes on to FB.Login instead of waiting for init
    /// again.
    /// </summary>
    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        this.isInitializing = false;
        this.isInitialized = true;

        if (this.OnInitCompleteEvent != null)
        {
            this.OnInitCompleteEvent();
            this.OnInitCompleteEvent = null;
        }
    }

    /// <summary>
    /// Only logs the response text; nothing reads the permissions.
    /// </summary>
    private void CheckForPermissions()
    {
        FB.API("/me/permissions", HttpMethod.GET, delegate(FBResult response)
        {
            Debug.Log("Permissions: " + response.Text);
        });
    }

    /// <summary>
    /// Expects a "to" key whenever the response holds a "request" key.
    /// </summary>
    private void InviteCallBack(FBResult result)
    {
        // On an error no invitee is recorded and no popup shows.
        if (result.Error != null)
        {
            Debug.Log("There was an error with the invite.");
            Debug.Log("Error Response:\n" + result.Error);
        }
        else
        {
            string requestId = null;
            List<string> invitedIDs = new List<string>();

            // MiniJSON yields a dictionary only for a JSON object; other text gives null and skips
            // the extraction.
            var resultDictionary = Json.Deserialize(result.Text) as IDictionary;

            // A closed or cancelled dialog answers without a request.
            if (resultDictionary != null && resultDictionary.Contains("request"))
            {
                requestId = resultDictionary["request"].ToString();

                //extract the array of invited persons
                var inviteeIds = (List<object>)resultDictionary["to"];
                // Each invitee id is kept in its string form, for example ["101","102"] gives two
                // entries.
                invitedIDs.AddRange(inviteeIds.Select(obj => obj.ToString()));
            }

            Debug.Log(string.Format("Request {0} was created", requestId));

            foreach (var invitedId in invitedIDs)
            {
                // Records one request entry per invitee on the logged-in user.
                ThisObvador.Instance.LoggedInUser.facebookRequests.Add(new ValdaRix.Models.FacebookRequests(invitedId, "1", 1));
                Debug.Log(invitedId);
            }

            // Worked example: one id gives "You invited 1 friend.", three give "You invited 3
            // friends."; the popup also shows when the dialog returned no request.
            ObvadorPopUpMessage.Show(string.Format("Request sent successfully.\n\nYou invited {0} friend{1}.",
                                                     (invitedIDs.Count),
                                                     (invitedIDs.Count > 1 ? "s" : string.Empty)));

        }
    }

    private void LoginCallback(FBResult result)
    {
        // Cleared before the outcome checks, so after an error or a cancel the next CallFBLogin
        // can start a fresh FB.Login.
        isLoggingIn = false;

        if (result.Error != null)
        {
            Debug.LogError("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            // A cancel leaves isLoggedIn false and keeps any pending login action for a later
            // attempt.
            Debug.LogWarning("Login cancelled by Player");
        }
        else
        {
            Debug.Log("Login was successful!");
            this.isLoggedIn = true;
            // Runs on every successful login; the isFacebookUser flag limits it to one payout.
            FirstTimeCheck();
            if (this.OnLoginCompleteEvent != null)
            {
                // The permissions request is sent only when an action is pending.
                CheckForPermissions();
                this.OnLoginCompleteEvent();
                this.OnLoginCompleteEvent = null;
            }

            // Fires only on success; errors and cancels do not notify listeners.
            this.FacebookLoginStateChange();
        }
    }
    /// <summary>
    /// Pays Consts.FacebookFirstTimeReward gold once per character: the flag is set after paying,
    /// so later logins skip the block.
    /// </summary>
    private static void FirstTimeCheck()
    {
        if (!ThisObvador.Instance.LoggedInUser.UserData.Character.isFacebookUser)
        {
            GameManager.Instance.Store.RedeemGold(Consts.FacebookFirstTimeReward);
            ObvadorPopUpMessage.Show("Thank you for connecting to Facebook, heres " + Consts.FacebookFirstTimeReward + " Gold!");
            ThisObvador.Instance.LoggedInUser.UserData.Character.isFacebookUser = true;
            CoinLauncher.LaunchCoins(40, 50);
        }
    }

        /// <summary>
        /// Must run as a coroutine on a MonoBehaviour, which ScreenShot supplies; it captures the
        /// full screen, uploads it with the message to "me/photos" and reports the result through
        /// WrapApiCallback.
        /// </summary>
        private IEnumerator TakeScreenshot(string message, Action onSuccess = null, Action onCancel = null,Action<string> onError = null)
    {
        // ReadPixels reads the current render target, so waiting for the end of the frame makes it
        // capture the finished frame instead of a partly drawn one.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        // Sized to the screen so the rect read below fills it exactly from the origin.
        var tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply before encoding commits the read pixels to the texture.
        tex.Apply();

        byte[] screenshot = tex.EncodeToPNG();
        // The PNG bytes are already encoded, so the texture can be destroyed before the upload
        // starts.
        UnityEngine.Object.Destroy(tex);

        var wwwForm = new WWWForm();
        // Posted as a multipart form, with the PNG under "image" and the caption under "message".
        wwwForm.AddBinaryData("image", screenshot, "screenshot.png");
        wwwForm.AddField("message", message);

        FB.API("me/photos", HttpMethod.POST, result => WrapApiCallback(result, onSuccess, onCancel, onError), wwwForm);
    }

    /// <summary>
    /// Maps a response to one callback. An error goes to onError with the message. A JSON object
    /// with a "cancelled" key goes to onCancel, whatever the key's value. Any other JSON object
    /// goes to onSuccess. Text that is not a JSON object goes to onError with an empty string.
    /// </summary>
    protected void WrapApiCallback(FBResult result, Action onSuccess = null, Action onCancel = null, Action<string> onError = null)
    {
        if (result.Error != null)
        {
            Debug.LogError("Facebook response: ERROR - " + result.Error);
            if (onError != null)
            {
                onError(result.Error);
            }
        }
        else
        {
            var json = Json.Deserialize(result.Text) as Dictionary<string, object>;

            Debug.Log("Facebook response: " + result.Text);
            if (json != null)
            {
                object outValue;

                if (json.TryGetValue("cancelled", out outValue))
                {
                    Debug.Log("Facebook response: cancelled");

                    if (onCancel != null)
                    {
                        onCancel();
                    }
                }
                else
                {
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                }
            }
            else
            {
                Debug.LogWarning("Facebook response: EMPTY");
                if (onError != null)
                {
                    onError(string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Guards against a second FB.Init while one is running. When already initialized, the pending
    /// callback runs at once and is cleared.
    /// </summary>
    public void CallFBInit()
    {
        Debug.Log("CallFBInit");
        if (!this.isInitialized)
        {
            if (!this.isInitializing)
            {
                this.isInitializing = true;
                // OnInitComplete runs and clears the pending init action once FB.Init is done.
                FB.Init(this.OnInitComplete);
            }
            else
            {
                // The pending action stays stored and runs from OnInitComplete when the running
                // init finishes.
                Debug.Log("CallFBInit: Already initializing.. just wait");
            }
        }
        else if (this.OnInitCompleteEvent != null)
        {
            this.OnInitCompleteEvent();
            this.OnInitCompleteEvent = null;
        }
    }

    /// <summary>
    /// Before init it defers itself through the init slot, which replaces any pending init
    /// callback. When already logged in, it runs the pending login callback and clears it.
    /// </summary>
    public void CallFBLogin()
    {
        Debug.Log("CallFBLogin");

        // Checks its own flag, not FB.IsLoggedIn, so a session the SDK restored at init still goes
        // through FB.Login here before isLoggedIn turns true.
        if (!this.isLoggedIn)
        {
            if (!this.isInitialized)
            {
                Debug.Log("CallFBLogin: Haven't initialized yet - doing it now");
                // OnInitComplete calls this method again once init is done; by then isInitialized
                // is true and it reaches FB.Login.
                this.OnInitCompleteEvent = CallFBLogin;
                this.CallFBInit();
            }
            else if (!this.isLoggingIn)
            {
                this.isLoggingIn = true;
                // LoginCallback clears isLoggingIn and, on success, runs the pending login action.
                FB.Login(FB_PERMISSIONS, this.LoginCallback);
            }
            else
            {
                Debug.Log("CallFBLogin: Already logging in.. just wait");
            }
        }
        else if (this.OnLoginCompleteEvent != null)
        {
            this.OnLoginCompleteEvent();
            this.OnLoginCompleteEvent = null;
        }
    }

    public void CallFBLogout()
    {
        Debug.Log("Facebook Logout");

        // A session the SDK restored at start is logged out too, though this class did not log it in.
        if (this.isLoggedIn || FB.IsLoggedIn)
        {
            FB.Logout();
            // Both flags reset so the next CallFBLogin starts a new login.
            this.isLoggedIn = false;
            this.isLoggingIn = false;
            this.FacebookLoginStateChange();
        }

        // Runs whether or not a session existed, so RunAfterLogout always reaches its action.
        if (this.OnLogoutCompleteEvent != null)
        {
            this.OnLogoutCompleteEvent();
            this.OnLogoutCompleteEvent = null;
        }
    }

    public void RunAfterInit(System.Action onInitComplete)
    {
        Debug.Log("RunAfterInit");
        // Replaces any init action still waiting; if init is already done, CallFBInit runs it at
        // once.
        this.OnInitCompleteEvent = onInitComplete;
        this.CallFBInit();
    }

    public void RunAfterLogin(System.Action onLoginComplete)
    {
        Debug.Log("RunAfterLogin");
        // Example: called while logged out, the action waits until LoginCallback succeeds; if this
        // is called again before that, only the newer action runs.
        this.OnLoginCompleteEvent = onLoginComplete;
        this.CallFBLogin();
    }

    public void RunAfterLogout(System.Action onLogoutComplete)
    {
        Debug.Log("RunAfterLogout");
        // The action runs right after CallFBLogout, whether or not a session was open.
        this.OnLogoutCompleteEvent = onLogoutComplete;
        this.CallFBLogout();
    }

    public void ScreenShot(MonoBehaviour mb, string message, Action onSuccess = null, Action onCancel = null, Action<string> onError = null)
    {
        // The MonoBehaviour hosts the coroutine because this class cannot start one; the capture
        // waits for login first.
        this.RunAfterLogin(() => { mb.StartCoroutine(TakeScreenshot(message, onSuccess, onCancel, onError)); });
    }

    /// <summary>
    /// Example: action "win" posts to "me/prirovel:win".
    /// </summary>
    public void SubmitStory(string action, Dictionary<string, string> props, FacebookDelegate onComplete)
    {
        // props go out as POST parameters, and onComplete receives the raw result.
        FB.API(string.Format("me/{0}:{1}", FB_APP_NS, action), HttpMethod.POST, onComplete, props);
    }

    public void GetOpenGraphObjects(string type, Action<List<object>> onGotObjects)
    {
        if (this.openGraphObjects == null)
        {
            // Example: type "level" requests "<AppId>/objects/prirovel:level" with the access
            // token as a parameter.
            FB.API(string.Format("{0}/objects/{1}:{2}", FB.AppId, FB_APP_NS, type), HttpMethod.GET,
            result =>
            {
                // On an error, an empty text or a missing "data" key, onGotObjects never runs and
                // the cache stays null, so the next call asks again.
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Debug.LogError("Error Response:\n" + result.Error);
                }
                else if (!string.IsNullOrEmpty(result.Text))
                {
                    Debug.Log("Success Response:\n" + result.Text);

                    var resultDictionary = Json.Deserialize(result.Text) as Dictionary<string, object>;

                    if (resultDictionary != null && resultDictionary.ContainsKey(FB_OBJECT_DATA))
                    {
                        // If "data" is not a list this stores null and passes null to
                        // onGotObjects.
                        openGraphObjects = resultDictionary[FB_OBJECT_DATA] as List<object>;

                        if (onGotObjects != null)
                        {
                            onGotObjects(openGraphObjects);
                        }
                    }
                }
                else
                {
                    Debug.Log("Empty Response:\n");
                }
            }, new Dictionary<string, string>() { { "access_token", FB.AccessToken } });
        }
        else if (onGotObjects != null)
        {
            onGotObjects(openGraphObjects);
        }
    }

    public void PublishLevelCompleteStory(int levelNumber, Action<bool> onComplete)
    {
        // Picks the "level" objects whose data field matches levelNumber and posts one story for
        // each match not yet scraped; onComplete runs once per story, true only for a non-empty
        // success response, and never runs when nothing matches or the lookup fails.
        GetOpenGraphObjects(FB_GRAPH_OBJECT_TYPE,
        (levelsData) =>
        {
            // Matching compares string forms, so a stored number 3 and a stored string "3" both
            // give "3" and match levelNumber 3, while "03" does not.
            var levelDataList = levelsData.Select(level => level as Dictionary<string, object>) // Get list of objects
                                            .Where(levelData => levelData != null && levelData.ContainsKey(FB_OBJECT_DATA)) // Get only those the have a data dictionary
                                            .Select(levelData => new { levelData = levelData, customProps = levelData[FB_OBJECT_DATA] as Dictionary<string, object> }) // Map to anonymus obj
                                            .Where(a => a.customProps != null && a.customProps.ContainsKey(FB_GRAPH_OBJECT_FIELD)) // Get only those that have a level number
                                            .Select(a => new { a = a, number = a.customProps[FB_GRAPH_OBJECT_FIELD] }) // Map to property instance obj
                                            .Where(a => a.number.ToString() == levelNumber.ToString()) // Get only those with the required level number
                                            .Select(a => a.a.levelData).ToList(); // Go back one level to get the complete level dictionary

            foreach (var levelData in levelDataList)
            {
                // A missing or unparsable is_scraped counts as false, so the story is still
                // posted.
                var isScraped = false;

                if (levelData.ContainsKey(FB_GRAPH_OBJECT_IS_SCRAPED))
                {
                    object val = levelData[FB_GRAPH_OBJECT_IS_SCRAPED];

                    // bool.TryParse accepts "True" and "true", and a JSON boolean's ToString gives
                    // "True".
                    bool.TryParse(val.ToString(), out isScraped);
                }

                if (!isScraped)
                {
                    // The story carries the object id under the "level" key and marks itself
                    // explicitly shared with "True".
                    SubmitStory(FB_GRAPH_ACTION,
                        new Dictionary<string, string>()
                        { 
                            {FB_GRAPH_OBJECT_TYPE, levelData[FB_GRAPH_OBJECT_ID].ToString()},
                            {FB_EXPLICIT_SHARE, bool.TrueString}
                        }, result =>
                        {
                            if (!string.IsNullOrEmpty(result.Error))
                            {
                                if (onComplete != null)
                                {
                                    onComplete(false);
                                }
                            }
                            else if (!string.IsNullOrEmpty(result.Text))
                            {
                                if (onComplete != null)
                                {
                                    onComplete(true);
                                }
                            }
                            else
                            {
                                if (onComplete != null)
                                {
                                    onComplete(false);
                                }
                            }
                        });
                }
            }
        });
    }

    /// <summary>
    /// Example: type "level" posts to "me/objects/prirovel:level". extraProps go under "data".
    /// onCreated receives the raw response text and only on a non-empty success.
    /// </summary>
    public void CreateObject(string type, string title, Dictionary<string, string> extraProps, Action<string> onCreated = null)
    {
        string fullType = string.Format("{0}:{1}", FB_APP_NS, type);
        // The object is serialized to JSON and sent as one "object" parameter; app_id and title
        // are always present.
        var objDictionary = new Dictionary<string, object>()
        {
            { "app_id", FB.AppId },
            { "title", title }
        };

        if (extraProps != null)
        {
            objDictionary.Add(FB_OBJECT_DATA, extraProps);
        }

        var request = "me/objects/" + fullType;

        Debug.Log("Reuest: " + request + " with: " + Json.Serialize(objDictionary));
        // Errors and empty responses are only logged, and onCreated does not run for them.
        FB.API(request, HttpMethod.POST,
            result =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Debug.LogError("Error Response:\n" + result.Error);
                }
                else if (!string.IsNullOrEmpty(result.Text))
                {
                    Debug.Log("Success Response:\n" + result.Text);

                    if (onCreated != null)
                    {
                        onCreated(result.Text);
                    }
                }
                else
                {
                    Debug.Log("Empty Response:\n");
                }
            }, new Dictionary<string, string>() { { "object", Json.Serialize(objDictionary) } });
    }

    public void ShowShareDialog(int userScore, FacebookDelegate onComplete = null)
    {
        // Builds a feed post whose description carries the score, for example 120 gives "Iv'e
        // destroyed 120 stones, could you beat me?"; onComplete receives the dialog result.
        string deepLink="www.game-page.example";
        string linkName="Break The Stone";
        string caption="Broke another Score!";
        string description="Iv'e destroyed " + userScore + " stones, could you beat me?";
        string imageUrl="";
        string linkCaption=string.Empty;
        string linkDescription=string.Empty;
        string picturehref=string.Empty;
        string mediaSource = string.Empty;
        Debug.Log("ShowShareDialog");
        // caption and description fill linkCaption and linkDescription; the picture and media
        // source are empty.
        FB.Feed(
            link: deepLink , 
            linkName: linkName, 
            linkCaption: caption, 
            linkDescription: description,
            mediaSource: mediaSource,
            picture: imageUrl,
            callback: onComplete);
    }
    public void Invite()
    {
        // Opens the invite dialog when logged in; before init it reruns itself after FB.Init, and
        // when initialized but logged out it does nothing.
        if (FB.IsLoggedIn)
        {
            FB.AppRequest(
                "Come Play My Game", //Your request message
                null,
                null,
                null,
                null,
                string.Empty,
                string.Empty,
                InviteCallBack
           );
        }
        else if (!FB.IsInitialized)
        {
            // After init it checks FB.IsLoggedIn again, so without a session restored at init it
            // still opens no dialog.
            RunAfterInit(Invite);
        }
    }
    public void ActivateApp()
    {
        // Reports an app activation, then asks for a deep link whose response DeepLinkCallback
        // ignores.
        FB.ActivateApp();
        FB.GetDeepLink(DeepLinkCallback);
    }

    public void DeepLinkCallback(FBResult response)
    {
    }
    public static void LogEventToFacebook(object item, float? price)
    {
        // Logs a spent-credits app event with price as its value and item under one custom
        // parameter; price may be null.
        var dic = new Dictionary<string, object>();
        dic["mygame_purchased_item"] = item;

        FB.AppEvents.LogEvent(
                "fb_mobile_spent_credits",
                price,
                dic
            );
    }
}
