/*
 * Connects to Facebook through the SDK directly from a scene object, apart from FacebookHelper.
 * StartFB stores one action in DoAfterLogin, then runs FB.Init followed by a login, just the
 * login, or the action at once, depending on SDK state. LoginCallback shows the outcome, hands a
 * successful login to ThisObvador and runs the stored action. Start pays gold for invites accepted
 * since the last payout. Invites record each invitee on the logged-in user and pass the IDs to
 * FacebookInviteAction listeners, and logout waits on the SDK in a coroutine.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;




public class ObvadorFacebookManager : MonoBehaviour
{
    /// <summary>
    /// One pending action; LoginCallback runs it after every login outcome, including errors and
    /// cancels, without clearing it, while Invite and StartFB's already-logged-in branch clear it.
    /// </summary>
    private Action DoAfterLogin;

    public System.Action<List<string>> FacebookInviteAction = (invitedIds) => { };
    /// <summary>
    /// POST parameters for ItemUpdate, naming the "gloves" object by URL.
    /// </summary>
    Dictionary<string, string> glovesData = new Dictionary<string, string>() { { "gloves", "http://samples.ogp.me/103647383301341" } };

    /// <summary>
    /// Separate from FacebookHelper.FacebookLoginStateChange; it fires after a successful login
    /// here and after a confirmed logout.
    /// </summary>
    public Action FacebookLoginStateChange = () => { };

    void Start()
    {
        // Example: 5 accepted and 3 rewarded gives 2 new friends and 2 × Consts.REWARD_FOR_INVITE
        // gold; rewarded is then set to 5 so the same friends are not paid twice.
        if(ThisObvador.Instance.LoggedInUser.facebookInvitesAccepted > ThisObvador.Instance.LoggedInUser.facebookInvitesRewarded)
        {
           int newFriends = ThisObvador.Instance.LoggedInUser.facebookInvitesAccepted - ThisObvador.Instance.LoggedInUser.facebookInvitesRewarded;
           ObvadorPopUpMessage.Show(newFriends + " NEW FRIEND HAS JOINED! YOU GOT " + newFriends * Consts.REWARD_FOR_INVITE + " GOLD");
           ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Gold += newFriends * Consts.REWARD_FOR_INVITE;
           ThisObvador.Instance.LoggedInUser.facebookInvitesRewarded = ThisObvador.Instance.LoggedInUser.facebookInvitesAccepted;
        }
        this.updateFriendsAmount();
    }

    private void updateFriendsAmount()
    {
        // Writes to the first Text component found on this object or its children.
        this.GetComponentInChildren<Text>().text = "FRIENDS JOINED: " + ThisObvador.Instance.LoggedInUser.facebookInvitesRewarded;
    }

    public void StartFB(Action doAfterLogin = null)
    {
        DoAfterLogin = doAfterLogin;
        if (!FB.IsInitialized)
        {

            // FB.Init calls FBLogin when done, so an uninitialized SDK always ends in a login
            // prompt.
            FB.Init(FBLogin);
        }
        else if (!FB.IsLoggedIn)
        {
            FBLogin();
        }
        else if (DoAfterLogin != null)
        {
            DoAfterLogin();
            DoAfterLogin = null;
        }
    }

    private void FBLogin()
    {
        // Asks for profile, email and friends permissions; LoginCallback handles every outcome.
        FB.Login("public_profile,email,user_friends", LoginCallback);
    }

    public void Invite()
    {
        Debug.Log("Invite: " + FB.IsLoggedIn);
        if (FB.IsLoggedIn)
        {
            FB.AppRequest(
                "Come Play My Game",
                null,
                null,
                null,
                null,
                string.Empty,
                string.Empty,
                InviteCallBack
           );
            // Clears the Invite that StartFB stored, so later logins do not reopen the dialog.
            DoAfterLogin = null;
        }
        else if (!FB.IsInitialized)
        {
            // After init and login, LoginCallback runs Invite again and the dialog opens if the
            // login succeeded; an initialized SDK without a session does nothing here.
            this.StartFB(Invite);
        }
    }
    public void ItemUpdate()
    {
        Debug.Log("Item Update: " + FB.IsLoggedIn);
        if (FB.IsLoggedIn)
        {
            // Posts the "breakthestone:unlocked" action with glovesData and logs the returned
            // "id"; logged-out calls do nothing.
            FB.API("me/breakthestone:unlocked", HttpMethod.POST, (result) => PrintResultField(result , "id"), glovesData);
        }
    }

    public void RequestItem()
    {
        Debug.Log("Request Item: " + FB.IsLoggedIn);
        if (FB.IsLoggedIn)
        {
            // Sends an ask-for request for one object and logs the returned "request" id.
            FB.AppRequest("Need Help!",
                OGActionType.AskFor,
                "387081168165409",
                null,
                string.Empty,
                string.Empty,
                result => PrintResultField(result, "request")
           );
       }
    }
    private void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Error Response:\n" + result.Error);
            ObvadorPopUpMessage.Show("There was an error connecting to Facebook, please check you Internet connection and try again.");
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("Login cancelled by Player");
            ObvadorPopUpMessage.Show("Login Canceled.");
        }
        else
        {
            Debug.Log("Login was successful!");
            // Listeners run before ThisObvador receives the access token.
            this.FacebookLoginStateChange();
            ThisObvador.Instance.FacebookLoginHandler(FB.AccessToken);
        }

        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        // Runs whatever the outcome above.
        FirstTimeCheck();

        if (DoAfterLogin != null)
        {
            DoAfterLogin();
        }
    }

    /// <summary>
    /// Pays Consts.FacebookFirstTimeReward gold once, guarded by the character's isFacebookUser
    /// flag, which is set after paying; unlike FacebookHelper's version it launches no coins.
    /// </summary>
    private static void FirstTimeCheck()
    {
        if (!ThisObvador.Instance.LoggedInUser.UserData.Character.isFacebookUser)
        {
            GameManager.Instance.Store.RedeemGold(Consts.FacebookFirstTimeReward);
            ObvadorPopUpMessage.Show("Thank you for connecting to Facebook, heres " + Consts.FacebookFirstTimeReward + " Gold!");
            ThisObvador.Instance.LoggedInUser.UserData.Character.isFacebookUser = true;
        }
    }

    private void InviteCallBack(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("There was an error with the invite.");
            Debug.Log("Error Response:\n" + result.Error);
            // Returns before any invitee is recorded, so listeners and the popup are skipped.
            return;
        }

        string requestId = null;
        List<string> invitedIDs = new List<string>();

        // Only a JSON object parses to a dictionary; anything else leaves invitedIDs empty.
        var resultDictionary = Json.Deserialize(result.Text) as IDictionary;

        // A closed or cancelled dialog answers without a request.
        if (resultDictionary != null && resultDictionary.Contains("request"))
        {
            requestId = resultDictionary["request"].ToString();

            //extract the array of invited persons
            var inviteeIds = (List<object>)resultDictionary["to"];
            invitedIDs.AddRange(inviteeIds.Select(obj => obj.ToString()));
        }

        Debug.Log(string.Format("Request {0} was created", requestId));

        foreach (var invitedId in invitedIDs)
        {
            ThisObvador.Instance.LoggedInUser.facebookRequests.Add(new ValdaRix.Models.FacebookRequests(invitedId, "1", 1));
            Debug.Log(invitedId);
        }

        // Listeners get the recorded IDs, or an empty list if the response did not parse or held no request.
        this.FacebookInviteAction(invitedIDs);

        // Example: two ids give "You invited 2 friends.".
        ObvadorPopUpMessage.Show(string.Format("Request sent successfully.\n\nYou invited {0} friend{1}.",
                                                 invitedIDs.Count,
                                                 (invitedIDs.Count > 1 ? "s" : string.Empty)));
    }


    /// <summary>
    /// Logs one named field of the response, or null when the response lacks it.
    /// </summary>
    private void PrintResultField(FBResult result, string fieldName)
    {
        if (result.Error != null)
        {
            Debug.Log("Error Response:\n" + result.Error);
            return;
        }

        string requestId = null;

        var resultDictionary = Json.Deserialize(result.Text) as IDictionary;

        if (resultDictionary != null && resultDictionary.Contains(fieldName))
        {
            requestId = resultDictionary[fieldName].ToString();

        }

        // The message reads "Request ... was created" whatever field is logged, with an empty id
        // when the field is missing.
        Debug.Log(string.Format("Request {0} was created", requestId));
    }

    public void Logout(Action doAfterLogout)
    {
        // This object must be active, since the coroutine runs on it.
        this.StartCoroutine(LogoutCoroutine(doAfterLogout));
    }

    private IEnumerator LogoutCoroutine(Action doAfterLogout)
    {
        FB.Logout();
        float elp = 0f;
        // FB.Logout may not take effect at once, so this polls once a frame for up to 3 seconds of
        // accumulated frame time.
        while (elp < 3f && FB.IsLoggedIn)
        {
            elp += Time.deltaTime;
            yield return null;
        }

        if (!FB.IsLoggedIn)
        {
            this.FacebookLoginStateChange();
            Debug.Log("Logged out");
            // doAfterLogout runs only after a confirmed logout; a session still open after the
            // wait shows an error popup instead.
            doAfterLogout();
        }
        else
        {
            ObvadorPopUpMessage.Show("There was a Problem logging out of Facebook.");
        }

    }
}
