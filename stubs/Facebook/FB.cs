// Stand-in for the Facebook SDK 6.x: signs in a local stand-in user; requests, posts, graph objects and app events are kept in memory and printed.
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

public static class FB
{
    /// <summary>The stand-in user that Login signs in.</summary>
    public static string LocalUserId = "100000000000001";
    public static string LocalUserName = "Local Player";

    /// <summary>The friends the invite dialog sends to when the game names none; empty by default (a test may fill it).</summary>
    public static readonly List<string> FriendIds = new List<string>();

    /// <summary>Every request, post and app event, in order, as printed.</summary>
    public static readonly List<string> Recorded = new List<string>();

    private static readonly Dictionary<string, List<object>> graphObjects = new Dictionary<string, List<object>>();
    private static string grantedScope = string.Empty;
    private static int lastId;

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }
    public static string AccessToken { get; private set; }

    public static string AppId
    {
        // The id is fixed here, while the real SDK reports the app id it was configured with.
        get { return "stand-in-app"; }
    }

    public static void Init(InitDelegate onInitComplete)
    {
        IsInitialized = true;
        Debug.Log("Facebook: initialized");
        // The callback runs at once here, while the real SDK calls it back only after
        // initialization has finished.
        onInitComplete();
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        // Login always succeeds here, at once and without a dialog, as the fixed user; the real
        // SDK shows a login dialog that the user can cancel.
        IsLoggedIn = true;
        AccessToken = "stand-in-fb-token-" + LocalUserId;
        grantedScope = scope;
        Debug.Log("Facebook: " + LocalUserName + " (" + LocalUserId + ") logged in, granted " + scope);
        callback(Answer(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", LocalUserId }, { "access_token", AccessToken } }));
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        AccessToken = string.Empty;
        Debug.Log("Facebook: logged out");
    }

    public static void ActivateApp()
    {
        Debug.Log("Facebook: app activated");
    }

    /// <summary>The app was not opened from a link, so there is no deep link.</summary>
    public static void GetDeepLink(FacebookDelegate callback)
    {
        // There is never a deep link here, while the real SDK reports the link the app was opened
        // from.
        callback(new FBResult(string.Empty));
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        callback(Graph(query, method, formData == null ? string.Empty : Json.Serialize(formData), formData));
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
    {
        // The form's fields are ignored here, and only the text "a form" is recorded.
        callback(Graph(query, method, "a form", null));
    }

    /// <summary>The invite dialog: sent to the given ids, else to every friend of FriendIds; with nobody to send to, it is closed unsent.</summary>
    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        // The filters, excluded ids, recipient limit, data and title are ignored here, and no
        // dialog is shown.
        callback(Request(message, to));
    }

    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data, string title, FacebookDelegate callback)
    {
        callback(Request(message + " (" + actionType + " " + objectId + ")", to));
    }

    public static void Feed(string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", FacebookDelegate callback = null)
    {
        string postId = NewId();
        Record("feed post " + postId + " '" + linkName + "': " + linkCaption + " - " + linkDescription + " (" + link + ")");
        if (callback != null)
        {
            callback(Answer(new Dictionary<string, object> { { "post_id", postId } }));
        }
    }

    private static FBResult Request(string message, string[] to)
    {
        string[] recipients = to ?? FriendIds.ToArray();
        if (recipients.Length == 0)
        {
            Record("app request '" + message + "' closed unsent");
            return Answer(new Dictionary<string, object> { { "cancelled", true } });
        }

        string requestId = NewId();
        Record("app request " + requestId + " '" + message + "' to [" + string.Join(", ", recipients) + "]");
        return Answer(new Dictionary<string, object> { { "request", requestId }, { "to", recipients } });
    }

    /// <summary>Answers the Graph API calls the game makes from the stand-in's state; any POST is kept as a post.</summary>
    private static FBResult Graph(string query, HttpMethod method, string body, Dictionary<string, string> formData)
    {
        string path = query.TrimStart('/');
        int objects = path.IndexOf("/objects/");
        if (method == HttpMethod.POST)
        {
            string id = NewId();
            if (objects >= 0 && formData != null && formData.ContainsKey("object"))
            {
                var graphObject = (Dictionary<string, object>)Json.Deserialize(formData["object"]);
                graphObject["id"] = id;
                GraphObjectsOfType(path.Substring(objects + "/objects/".Length)).Add(graphObject);
            }

            Record("post " + id + " to " + path + ": " + body);
            return Answer(new Dictionary<string, object> { { "id", id } });
        }

        if (path == "me")
        {
            return Answer(new Dictionary<string, object> { { "id", LocalUserId }, { "name", LocalUserName } });
        }

        if (path == "me/permissions")
        {
            return Answer(new Dictionary<string, object>
            {
                { "data", grantedScope.Split(',').Select(permission => new Dictionary<string, object> { { "permission", permission }, { "status", "granted" } }).ToList() },
            });
        }

        if (objects >= 0)
        {
            return Answer(new Dictionary<string, object> { { "data", GraphObjectsOfType(path.Substring(objects + "/objects/".Length)) } });
        }

        // Any other path gives an error here, while the real SDK sends the query to the Facebook
        // Graph API.
        return new FBResult(null, "The Facebook stand-in has nothing at " + path);
    }

    private static List<object> GraphObjectsOfType(string type)
    {
        if (!graphObjects.ContainsKey(type))
        {
            graphObjects[type] = new List<object>();
        }

        return graphObjects[type];
    }

    private static FBResult Answer(Dictionary<string, object> json)
    {
        return new FBResult(Json.Serialize(json));
    }

    private static string NewId()
    {
        lastId++;
        return LocalUserId + "_" + lastId;
    }

    private static void Record(string line)
    {
        Recorded.Add(line);
        Debug.Log("Facebook: " + line);
    }

    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Record("app event " + logEvent + " " + valueToSum + " " + Json.Serialize(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null)
        {
            Record("purchase event " + logPurchase + " " + currency + " " + Json.Serialize(parameters));
        }
    }
}
