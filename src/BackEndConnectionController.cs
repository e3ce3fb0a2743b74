using System;
using UnityEngine;
using ValdaRix.Enums;
using ValdaRix.Extensions;

/// <summary>
/// Connects the platform sign-in with the game server login, checks the network, keeps the push
/// id on the user's data and starts install attribution, whose conversion data carries the id of
/// the friend whose invite link brought this install.
/// </summary>
public class BackEndConnectionController
{
    private const string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    private const string APPSFLYER_APP_ID = "com.example.game";

    /// <summary>
    /// Runs once, when the game data of the next server login has arrived.
    /// </summary>
    public static Action ActionAfterBackEndLogin;

    /// <summary>
    /// Logs in to the game server with the platform account when signed in, by device otherwise.
    /// A session kept from the last start that already knows that account logs in no second
    /// time: the game data it fetches is the login's. The check waits for the end of the frame,
    /// since the Obvador loads its kept session right after the GameManager that signs in.
    /// </summary>
    public static void PlatformLoginCallback(bool isSignedIn)
    {
        Debug.Log("BackEndConnectionController: platform sign-in " + (isSignedIn ? "succeeded" : "failed"));
        var obvador = ThisObvador.Instance;
        obvador.WaitFrameAndDo(() =>
        {
            if (obvador.IsLoggedIn && (!isSignedIn || obvador.LoggedInUser.providerIds.google == Social.localUser.id))
                obvador.DoWhenGotGameData(obvador, data => OnBackEndLogin());
            else
                obvador.Login(isSignedIn ? ObvadorProvider.Google : ObvadorProvider.Device, OnBackEndLogin,
                    ex => obvador.ShowResetGameMessage());
        });
    }

    private static void OnBackEndLogin()
    {
        var action = ActionAfterBackEndLogin;
        ActionAfterBackEndLogin = null;
        if (action != null) action();
    }

    public static bool CheckForInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Runs onConnected when the network is reachable. Otherwise, with showMessage, tells the
    /// player, and with retry the message's button checks again.
    /// </summary>
    public static bool CheckForInternet(Action onConnected, bool showMessage, bool retry)
    {
        if (CheckForInternet())
        {
            onConnected();
            return true;
        }

        if (showMessage)
        {
            ObvadorPopUpMessage.Show("No internet connection.", () =>
            {
                if (retry) CheckForInternet(onConnected, showMessage, retry);
            }, retry ? "Retry" : "Ok");
        }
        return false;
    }

    /// <summary>
    /// Keeps the device's push id on the character and syncs it when it changed.
    /// </summary>
    public static void UpdateOnesignalId()
    {
        OneSignal.GetIdsAvailable((id, pushToken) =>
        {
            var character = ThisObvador.Instance.LoggedInUser.UserData.Character;
            if (character.OneSignalUserId != id)
            {
                character.OneSignalUserId = id;
                ThisObvador.Instance.SyncData();
            }
        });
    }

    /// <summary>
    /// The conversion data (JSON) is kept for GameManager.HandleFriendInvites, which redeems the
    /// inviter's id (af_sub1) once the main menu is up.
    /// </summary>
    public void StartAppsFlyer()
    {
        AppsFlyer.setAppsFlyerKey(APPSFLYER_DEV_KEY);
        AppsFlyer.setAppID(APPSFLYER_APP_ID);
        AppsFlyer.trackAppLaunch();
        AppsFlyer.getConversionData(conversionData =>
        {
            Debug.Log("AppsFlyer conversion data: " + conversionData);
            GameManager.conversionData = conversionData;
        });
    }
}
