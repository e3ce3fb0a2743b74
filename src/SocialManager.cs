/*
 * Lazily created singleton around Google Play Games, used through Unity's Social API. The first
 * access to Instance creates a GameObject, initializes and activates the Play Games platform, and
 * stores the component. SignIn, after an internet check, authenticates and passes the result to
 * every callback registered through DoAfterLogin. Showing the leaderboard and posting scores run
 * only for a signed-in user; otherwise a sign-in popup appears.
 */
using System;
using UnityEngine;


using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour
{
    private static SocialManager instance;

    /// <summary>
    /// Starts as an empty lambda so it can be invoked without a null check. DoAfterLogin adds
    /// callbacks and nothing removes them, so each later sign-in result reaches every callback
    /// registered so far.
    /// </summary>
    private static Action<bool> onAuthenticationResult = (isAuthenticatedSuccessfully) => { };

    public static SocialManager Instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null, so a destroyed
            // instance is replaced by a new GameObject and the platform is initialized again.
            if(instance == null)
            {
                GameObject go = new GameObject("SocialManager");
                var scr = go.AddComponent<SocialManager>();
                scr.InitAfterRegisteringAsSingleInstance();

                instance = scr;
            }

            return instance;
        }
    }

    protected void InitAfterRegisteringAsSingleInstance()
    {
        var config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);

        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    public bool IsUserAuthenticated
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }

    /// <summary>
    /// Unlike IsUserAuthenticated, this shows a sign-in prompt to the user whenever it returns
    /// false.
    /// </summary>
    private bool IsLoggedIn
    {
        get
        {
            if(Social.localUser.authenticated)
            {
                return true;
            }

            ObvadorPopUpMessage.Show("You need to sign-in to Google Play Games first");
            return false;
        }
    }
    public void SignIn()
    {
        BackEndConnectionController.CheckForInternet(
                      () =>
                      {
                          Debug.Log("Google Play Games: Sign in");

                          // When Play Games is the active platform, its own Authenticate runs
                          // first with a second argument of true. Its result is ignored, and
                          // doSignInToPlatform runs in every branch.
                          if((Social.Active as PlayGamesPlatform) != null)
                          {
                              Debug.Log("Google Play Games: Sign in 21");
                              var playGamesPlatform = (Social.Active as PlayGamesPlatform);
                              if(playGamesPlatform != null)
                              {
                                  playGamesPlatform.Authenticate(
                                                 (_) =>
                                                 {
                                                     doSignInToPlatform();
                                                 }, true);
                              }
                              else
                              {
                                  doSignInToPlatform();
                              }
                          }
                          else
                          {
                              Debug.Log("Google Play Games: Sign in 22");
                              doSignInToPlatform();
                          }
                      }, true, true);
        
    }

    private void doSignInToPlatform()
    {
        Debug.Log("doSignInToPlatform 1");

        if(!Social.localUser.authenticated)
        {
            Debug.Log("doSignInToPlatform 21");
            Social.localUser.Authenticate(
                                       (bool isAuthenticatedSuccessfully) =>
                                       {
                                           // In the Editor every attempt is reported as a success,
                                           // matching DoAfterLogin's Editor shortcut.
                                           if (Application.isEditor)
                                           {
                                               isAuthenticatedSuccessfully = true;
                                           }

                                           Debug.Log("Sign in was a " + (isAuthenticatedSuccessfully? "success" : "failure"));
                                           onAuthenticationResult(isAuthenticatedSuccessfully);
                                       });
        }
        else
        {
            Debug.Log("doSignInToPlatform 22");
            // An already signed-in user is reported as successful without a new authentication.
            onAuthenticationResult(true);
        }        
    }
    public void DoAfterLogin(Action<bool> onLoginFinishedAction)
    {
        // Calls back at once with true when signed in or in the Editor. Otherwise it waits for the
        // next authentication result, which may be false.
        if (Social.localUser.authenticated || Application.isEditor)
        {
            onLoginFinishedAction(true);
        }
        else
        {
            onAuthenticationResult += onLoginFinishedAction;
        }
    }

    public void ShowBuiltInLeaderboardUI()
    {
        if(IsLoggedIn)
        {
            Social.ShowLeaderboardUI();
        }        
    }

    public void PostScore(string leaderBoardCode, long score)
    {
        if(IsLoggedIn)
        {
            // The result callback only logs; a failed post is not retried.
            Social.ReportScore(score, leaderBoardCode, (isSuccess) =>
                               {
                                   Debug.Log("Posted score - isSuccess: " + isSuccess);
                               });
        }
            
    }

    public void SignOut()
    {
        // Signs out of Play Games first, then logs out and resets the game through ThisObvador.
        PlayGamesPlatform.Instance.SignOut();
        ThisObvador.Instance.Logout();
        ThisObvador.Instance.ResetGame();

    }
	
}
