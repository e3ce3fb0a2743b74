using Host;
using UnityEngine;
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
	public void AMessagePopupClosesWithItsButtonAndItsYesButtonRunsItsAction()
	{
		this.ReachMainMenu();

		Tap("QuitButton");
		Assert.Equal("Are you sure you want to Quit?", TextOf("Message"));
		Tap("CancelButton");
		Assert.Empty(Live<PopUpMessage>());
		Assert.False(EngineHost.QuitRequested);

		Tap("QuitButton");
		Tap("YesButton");
		Assert.True(EngineHost.QuitRequested);
	}
}
