/*
 * Runs the main menu. On start it clears any queued post-login action, handles friend invites,
 * refreshes the OneSignal id and hides buttons during the fight tutorial. Fight and Facebook
 * screens load through ScreenHistoryManager. Rewards and the leaderboard go through
 * PlatformSignin, which runs them only when the user is already authenticated and otherwise starts
 * a new sign-in.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuSwitcher : MonoBehaviour
{
    public Button SettingsBTN;
    public Button FacebookBTN;
    public Button FightBTN;
    public Button RewardsBTN;
    public Button LeaderBoardBTN;
    public Button InviteBTN;
    public Button FacebookVisitBTN;

    protected void Start()
    {
        // Cleared first so that a follow-up queued elsewhere does not run after a later back-end
        // login from this menu.
        BackEndConnectionController.ActionAfterBackEndLogin = null;
        GameManager.HandleFriendInvites();
        BackEndConnectionController.UpdateOnesignalId();
        FirstTimeUserButtonSet();
    }

    public void StartFightingScreen()
    {
        ScreenHistoryManager.LoadLevel(HardcodedStrings.Scenes.SceneFight.ToString(), true, false);
    }

    public void StartRewardsScreen()
    {
        PlatformSignin(() =>
        {
            ScreenHistoryManager.LoadLevel(HardcodedStrings.Scenes.SceneRewards.ToString(), true, false);
        });
    }

    public void StartSettingsScreen()
    {
        SettingsPopup.Show();
    }

    public void ShowLeaderboard()
    {
        PlatformSignin(() =>
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        });

        // This runs as soon as the sign-in or leaderboard request is made, not when it finishes.
        // It puts the buttons back in their normal state.
        ResetButtons();
    }

    /// <summary>
    /// Plays the Normal state and clears the Pressed trigger on four of the buttons' animators, so
    /// none of them stays drawn as pressed. Every one of these buttons must have an Animator, or
    /// GetComponent returns null and the call fails.
    /// </summary>
    private void ResetButtons()
    {
        Animator facebookAnimator = FacebookBTN.GetComponent<Animator>();
        facebookAnimator.Play("Normal");
        facebookAnimator.ResetTrigger("Pressed");
        Animator fightAnimator = FightBTN.GetComponent<Animator>();
        fightAnimator.Play("Normal");
        fightAnimator.ResetTrigger("Pressed");
        Animator settingsAnimator = SettingsBTN.GetComponent<Animator>();
        settingsAnimator.Play("Normal");
        settingsAnimator.ResetTrigger("Pressed");
        Animator rewardsAnimator = RewardsBTN.GetComponent<Animator>();
        rewardsAnimator.Play("Normal");
        rewardsAnimator.ResetTrigger("Pressed");
        // Reapplied after the reset so that tutorial players still have those buttons hidden.
        FirstTimeUserButtonSet();
    }

    /// <summary>
    /// Only hides buttons and never shows them, so outside the tutorial each button keeps the
    /// active state it was given in the scene.
    /// </summary>
    private void FirstTimeUserButtonSet()
    {
        if (ThisObvador.Instance.LoggedInUser.UserData.Character.InFightTutorial)
        {
            FacebookBTN.gameObject.SetActive(false);
            RewardsBTN.gameObject.SetActive(false);
            LeaderBoardBTN.gameObject.SetActive(false);
            InviteBTN.gameObject.SetActive(false);
            FacebookVisitBTN.gameObject.SetActive(false);
        }
    }

    public void StartFacebookScreen()
    {
        ScreenHistoryManager.LoadLevel(HardcodedStrings.Scenes.SceneFacebookInvites.ToString(), true, false);
    }

    /// <summary>
    /// When not authenticated, it signs out of Play Games, logs out of the back end and starts a
    /// social sign-in. The requested action does not run in that case, so the user must tap again
    /// after signing in.
    /// </summary>
    private void PlatformSignin(Action doIfAlreadyIsUserAuthenticated)
    {
        if (!SocialManager.Instance.IsUserAuthenticated)
        {
            // Cleared so that the new sign-in does not run an older queued follow-up.
            BackEndConnectionController.ActionAfterBackEndLogin = null;
            PlayGamesPlatform.Instance.SignOut();
            ThisObvador.Instance.Logout();
            SocialManager.Instance.SignIn();
        }
        else
        {
            doIfAlreadyIsUserAuthenticated();
        }
    }
}
