using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start: from the splash through sign-in and login to the main menu, and the menu's message popups.
/// </summary>
public class StartTests : HostTest
{
	[Fact]
	public void TheSplashLogsInAndOpensTheMainMenuWithGoldAndHighScore()
	{
		this.ReachMainMenu();

		Assert.Equal("0", TextOf("Gold"));
		Assert.Equal("High Score: 0", TextOf("HighScore"));
		Assert.NotNull(this.Server.FindUser(ThisObvador.Instance.LoggedInUser._id));
		Assert.NotNull(GameObject.Find("FightBTN"));
		Assert.Null(GameObject.Find("RewardsBTN"));
	}

	[Fact]
	public void AStaleTokenAtTheNextStartLogsTheSameUserInAgainWithNoQuitPopup()
	{
		this.ReachMainMenu();
		var userId = ThisObvador.Instance.LoggedInUser._id;
		EngineHost.Reset();
		PlayerPrefs.SetString("obvador_token", "stale");
		GameSetup.Register(this.Server.BaseUrl);
		EngineHost.LoadScene(0);

		this.ReachMainMenu();
		StepUntil(() => ThisObvador.Instance.IsLoggedIn && PlayerPrefs.GetString("obvador_token") != "stale");
		Assert.Equal(userId, ThisObvador.Instance.LoggedInUser._id);
		Assert.Empty(Live<PopUpMessage>());
	}

	[Fact]
	public void PopupsCloseWithTheirButtonsRunTheirActionsGoWithTheirSceneAndYesQuitsOnceTheQuitSyncIsAnswered()
	{
		this.ReachMainMenu();

		Tap("QuitButton");
		Assert.Equal("Are you sure you want to Quit?", TextOf("Message"));
		Tap("CancelButton");
		Assert.Empty(Live<PopUpMessage>());
		Assert.False(EngineHost.QuitRequested);

		// The rating popup lights the stars up to the tapped one; the special offer finds its sale panel.
		RateUsPopupMessage.Show("Rate us", string.Empty, rating => { });
		Tap("Star3");
		Assert.Equal("StarOn StarOn StarOn StarOff StarOff", string.Join(" ", Live<StarRatingButton>().Select(star => star.GetComponent<Image>().sprite.name)));
		Tap("CancelButton");
		MiniShopPopUpMessage.Show(VirtualItemId.gold_pack_1, null, true);
		Assert.DoesNotContain("[Error]", this.Log.ToString());
		Tap("CancelButton");
		// The stop menu sits on the scene's own canvas, so the scene that Retry loads anew has none.
		ObvadorGameStopMenu.Show();
		Tap("RetryButton");
		this.ReachMainMenu();
		Assert.Empty(Live<BasePopup>());

		Tap("QuitButton");
		new Commands(this.Log, false).Run(new StringReader("tap YesButton"));
		Assert.True(EngineHost.QuitRequested);
		// the quit's sync is sent once, and answered before the run ends
		Assert.Single(Regex.Matches(this.Log.ToString(), "Syncing data on app quit"));
		Assert.Matches(@"on app quit[\s\S]*\[Obvador\]</color> 200 \{""_id""", this.Log.ToString());
	}
}
