using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GooglePlayGames;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Daily rewards, settings, Facebook, friend invites and the leaderboard, played through the host's
/// scenes; what earlier sessions left is set on the character, and the app is then started again.
/// </summary>
public class SocialTests : HostTest
{
	private static CharacterModel Character
	{
		get { return ThisObvador.Instance.LoggedInUser.UserData.Character; }
	}

	[Fact]
	public void TheCalendarOpensTheStreaksDaysPaysAnOpenDayOnceAndABrokenStreakStartsOver()
	{
		this.ReachMenuSignedIn();
		// Yesterday's session, the third day running and past the first fight, left the character so.
		Character.InFightTutorial = false;
		Character.DaysOfLoginManager.currectSeqLoginDays = 3;
		Character.DaysOfLoginManager.lastUpdateDay = DateTime.Now.AddDays(-1);
		this.Relaunch();
		Assert.Equal("4", TextOf("RewardsBadge"));

		this.Open("RewardsBTN", "Day7");
		Assert.True(Shows("Day4", "Open"));
		Assert.True(Shows("Day5", "Locked"));
		Assert.True(Shows("Day7", "LockedBig"));
		var gold = Character.Resources.Gold;
		Tap("Day2");
		Tap("Day2");
		Assert.True(Shows("Day2", "Collected"));
		Assert.Equal(gold + 40, Character.Resources.Gold);
		Assert.DoesNotContain("[Error]", this.Log.ToString());
		Assert.InRange(Live<PoolByTime>().Length, 30, 39);

		this.Open("BackButton", "RewardsBadge");
		Assert.Equal("3", TextOf("RewardsBadge"));

		// A day missed: the streak and the collected days start over.
		Character.DaysOfLoginManager.lastUpdateDay = DateTime.Now.AddDays(-2);
		this.Relaunch();
		Assert.Equal("1", TextOf("RewardsBadge"));
		this.Open("RewardsBTN", "Day7");
		Assert.True(Shows("Day1", "Open"));
		Assert.True(Shows("Day2", "Locked"));
	}

	[Fact]
	public void SettingsKeepTheVolumesForTheNextStartOpenTheLinksAndSignOutAndInAgain()
	{
		this.ReachMenuSignedIn();
		Tap("SettingsBTN");
		// As a drag of each slider's handle.
		GameObject.Find("MusicSlider").GetComponent<Slider>().value = 0.3f;
		GameObject.Find("SoundSlider").GetComponent<Slider>().value = 0.2f;
		Assert.Equal(0.3f, AudioManager.Instance.GetComponent<AudioSource>().volume);
		foreach (var link in new[] { "WebsiteButton", "OurFacebookButton", "TwitterButton", "SupportButton" }) Tap(link);
		var log = this.Log.ToString();
		Assert.Contains("open url http://www.studio.example/", log);
		Assert.Contains("open url https://www.facebook.com/pages/", log);
		Assert.Contains("open url https://twitter.com/", log);
		Assert.Contains("open url mailto:contact@support.example", log);
		Assert.Contains("User%20ID%3a%20" + ThisObvador.Instance.LoggedInUser._id, log);
		Tap("CloseButton");

		this.Relaunch();
		Tap("SettingsBTN");
		Assert.Equal(0.3f, GameObject.Find("MusicSlider").GetComponent<Slider>().value);
		Assert.Equal(0.2f, GameObject.Find("SoundSlider").GetComponent<Slider>().value);

		Tap("GoogleSignOutButton");
		Tap("YesButton");
		Tap("CloseButton");
		Tap("SettingsBTN");
		var userId = ThisObvador.Instance.LoggedInUser._id;
		Tap("SignInButton");
		StepUntil(() => ThisObvador.Instance.IsLoggedIn);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(userId, ThisObvador.Instance.LoggedInUser._id);

		Tap("SignOutButton");
		Tap("YesButton");
		Assert.True(EngineHost.QuitRequested);
		Assert.False(Social.localUser.authenticated);
		Assert.False(ThisObvador.Instance.IsLoggedIn);
	}

	[Fact]
	public void FacebookLoginPaysItsFirstTimeGoldOnceInvitesFriendsAndLogsOut()
	{
		this.ReachMenuSignedIn();
		Character.InFightTutorial = false;
		this.Relaunch();
		this.Open("FacebookBTN", "LoginButton");
		Assert.DoesNotContain("[Exception]", this.Log.ToString());
		Assert.Null(GameObject.Find("LogoutButton"));
		var gold = Character.Resources.Gold;
		// The screen left and opened again: only the live buttons follow the login state.
		this.Open("BackButton", "FacebookBTN");
		this.Open("FacebookBTN", "LoginButton");

		Tap("LoginButton");
		Assert.Equal("Thank you for connecting to Facebook, heres 500 Gold!", TextOf("Message"));
		Assert.Equal(gold + 500, Character.Resources.Gold);
		Assert.Null(GameObject.Find("FirstTimeMessage"));
		Assert.DoesNotContain(FacebookHelper.Instance.FacebookLoginStateChange.GetInvocationList(),
			handler => handler.Target is FacebookLoginButton button && button == null);
		Tap("YesButton");

		// The dialog closed with nobody chosen sends nothing.
		Tap("InviteButton");
		Assert.Equal("Request sent successfully.\n\nYou invited 0 friend.", TextOf("Message"));
		Tap("YesButton");
		FB.FriendIds.AddRange(new[] { "200000000000001", "200000000000002" });
		Tap("InviteButton");
		Assert.Equal("Request sent successfully.\n\nYou invited 2 friends.", TextOf("Message"));
		Tap("YesButton");
		// The invite, run once logged in, is not run again by a later login call.
		var requests = FB.Recorded.Count;
		FacebookHelper.Instance.CallFBLogin();
		Assert.Equal(requests, FB.Recorded.Count);

		Tap("LogoutButton");
		Assert.Equal("You successfully logged out. we are sad to see you go!", TextOf("Message"));
		Tap("YesButton");
		Tap("LoginButton");
		Assert.NotNull(GameObject.Find("LogoutButton"));
		Assert.Empty(Live<PopUpMessage>().Select(popup => popup.Message.text));
		Assert.Equal(gold + 500, Character.Resources.Gold);
	}

	[Fact]
	public void TheFourthSessionAsksOnceToLogInWithFacebookWhereFriendsWhoJoinedArePaid()
	{
		this.ReachMenuSignedIn();
		// Three sessions counted, the last an hour ago; two friends joined since, as the server counts them.
		Character.SessionInfo.SessionCount = 3;
		Character.SessionInfo.LastLoginDate = DateTime.Now.AddHours(-1);
		this.Server.FindUser(ThisObvador.Instance.LoggedInUser._id)["facebookInvitesAccepted"] = 2;
		this.Relaunch();
		Assert.Equal("Enjoying the game? Please consider logging in with Facebook for a special prize!", TextOf("Message"));

		var gold = Character.Resources.Gold;
		this.Open("YesButton", "FacebookManager");
		Assert.Equal("2 NEW FRIEND HAS JOINED! YOU GOT 90 GOLD", TextOf("Message"));
		Assert.Equal(gold + 90, Character.Resources.Gold);
		Tap("YesButton");

		// The next start, an hour later, does not ask again.
		Character.SessionInfo.LastLoginDate = DateTime.Now.AddHours(-1);
		this.Relaunch();
		Assert.Empty(Live<PopUpMessage>().Select(popup => popup.Message.text));
	}

	[Fact]
	public void AnInstallFromTheInviteLinkRedeemsItAndGivesBothFriendsTheRewardItemOnce()
	{
		var myPhone = EngineHost.PlayerPrefsPath;
		var friendsPhone = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		this.ReachMenuSignedIn();
		var inviterId = ThisObvador.Instance.LoggedInUser._id;
		Character.InFightTutorial = false;
		this.Relaunch();
		this.Open("FacebookBTN", "InviteLinkButton");
		Tap("InviteLinkButton");
		Assert.Contains("&af_sub1=" + inviterId, this.Log.ToString());

		// A friend installs the game from that link on a phone of their own.
		var fromTheLink = "{\"af_status\":\"Non-organic\",\"media_source\":\"recommendToFriend\",\"af_sub1\":\"" + inviterId + "\"}";
		var organic = "{\"af_status\":\"Organic\"}";
		AppsFlyer.ConversionData = fromTheLink;
		this.Relaunch(friendsPhone);
		StepUntil(() => Character.isAlreadyRecommendToFriendReceived);
		var reward = ObvadorVirtualStore.Items.Values.Where(item => item.LockType == UnlockType.FacebookInvite).OrderBy(item => item.LockProperty).First();
		this.Relaunch();
		Assert.Equal("Your friend invite has unlocked " + reward.Name + "!", TextOf("Message"));
		Assert.Contains(reward.Id, Character.UnlockedItems);
		this.Relaunch();
		Assert.Empty(Live<PopUpMessage>().Select(popup => popup.Message.text));

		AppsFlyer.ConversionData = organic;
		this.Relaunch(myPhone);
		Assert.Equal("Congratulations!", TextOf("Title"));
		Assert.Contains(reward.Id, Character.UnlockedItems);
		Tap("YesButton");
		this.Relaunch();
		Assert.Empty(Live<PopUpMessage>().Select(popup => popup.Message.text));

		// A second friend's install rewards the same item, which is already unlocked.
		AppsFlyer.ConversionData = fromTheLink;
		this.Relaunch(friendsPhone + "2");
		StepUntil(() => Character.isAlreadyRecommendToFriendReceived);
		AppsFlyer.ConversionData = organic;
		this.Relaunch(myPhone);
		Assert.Equal("Your friend invite has unlocked " + reward.Name + "!", TextOf("Message"));
		Assert.Single(Character.UnlockedItems, reward.Id);
		File.Delete(friendsPhone);
		File.Delete(friendsPhone + "2");
	}

	[Fact]
	public void TheFirstFightsHighScoreIsPostedAndTheLeaderboardButtonSignsInFirstThenShowsTheBoard()
	{
		this.ReachMenuSignedIn();
		this.Open("FightBTN", "TutorialPanel1");
		Tap("SkipButton", 30);
		Tap("SkipButton", 30);
		EngineHost.PointerDown("TutorialHeadLeft");
		EngineHost.Step();
		EngineHost.PointerDown("TutorialHeadRight");
		StepUntil(() => Live<GameOverPopup>().Length == 1, 25);
		Assert.Contains("Google Play Games: score 1 reported for LEADERBOARD_ID_PLACEHOLDER", this.Log.ToString());

		this.Relaunch();
		Tap("SettingsBTN");
		Tap("GoogleSignOutButton");
		Tap("YesButton");
		Tap("CloseButton");
		Tap("LeaderBoardBTN");
		StepUntil(() => ThisObvador.Instance.IsLoggedIn);
		Assert.True(Social.localUser.authenticated);
		Assert.DoesNotContain("leaderboards shown", this.Log.ToString());
		Tap("LeaderBoardBTN");
		Assert.Contains("Google Play Games: leaderboard LEADERBOARD_ID_PLACEHOLDER: 1", this.Log.ToString());
		Assert.Contains("Google Play Games: leaderboards shown", this.Log.ToString());
		Assert.DoesNotContain(this.Server.Calls, call => call.Contains("RedeemFriendOnInvite"));
	}

	/// <summary>
	/// The main menu, once the game data of the Google login is in: a new device logs in twice, by
	/// device and then with Google, and the menu opens on the first answer.
	/// </summary>
	private void ReachMenuSignedIn()
	{
		this.ReachMainMenu();
		StepUntil(() => ThisObvador.Instance.IsLoggedIn && ThisObvador.Instance.LoggedInUser.providerIds.google != null);
		this.Settle();
	}

	/// <summary>
	/// Runs frames (each letting a millisecond pass) until the server has had no call for 0.3 s: what
	/// the app asked for is answered, as it is before a person's next tap.
	/// </summary>
	private void Settle()
	{
		var quiet = Stopwatch.StartNew();
		for (var calls = this.Server.Calls.Count; quiet.ElapsedMilliseconds < 300; )
		{
			EngineHost.Step();
			Thread.Sleep(1);
			if (calls != this.Server.Calls.Count) quiet.Restart();
			calls = this.Server.Calls.Count;
		}
	}

	/// <summary>Whether the tile of that day shows that frame (a state's image).</summary>
	private static bool Shows(string day, string frame)
	{
		return GameObject.Find(day).transform.Find(frame).GetComponent<Image>().enabled;
	}

	/// <summary>Taps the button and waits until the object of that name is up and started.</summary>
	private void Open(string button, string objectName)
	{
		Tap(button);
		StepUntil(() => GameObject.Find(objectName) != null);
		EngineHost.Step(2);
	}

	/// <summary>
	/// The app closes (syncing its data on quit) and starts again, on this device or on the one whose
	/// storage is prefsPath, up to the main menu; what lives only as long as the app's process starts afresh.
	/// </summary>
	private void Relaunch(string prefsPath = null)
	{
		var calls = this.Server.Calls.Count;
		EngineHost.ApplicationQuit();
		StepUntil(() => this.Server.Calls.LastIndexOf("PUT /users/syncData") >= calls);
		EngineHost.Reset();
		EngineHost.PlayerPrefsPath = prefsPath ?? EngineHost.PlayerPrefsPath;
		PlayGamesPlatform.Instance.SignOut();
		typeof(SocialManager).GetField("onAuthenticationResult", BindingFlags.NonPublic | BindingFlags.Static)
			.SetValue(null, new Action<bool>(signedIn => { }));
		typeof(FacebookHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		ScreenHistoryManager.screensHistory.Clear();
		GameSetup.Register(this.Server.BaseUrl);
		EngineHost.LoadScene(0);
		this.ReachMenuSignedIn();
	}
}
