using System.IO;
using System.Text.RegularExpressions;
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
	public void AMessagePopupClosesWithItsButtonAndItsYesButtonQuitsOnceTheQuitSyncIsAnswered()
	{
		this.ReachMainMenu();

		Tap("QuitButton");
		Assert.Equal("Are you sure you want to Quit?", TextOf("Message"));
		Tap("CancelButton");
		Assert.Empty(Live<PopUpMessage>());
		Assert.False(EngineHost.QuitRequested);

		Tap("QuitButton");
		new Commands(this.Log, false).Run(new StringReader("tap YesButton"));
		Assert.True(EngineHost.QuitRequested);
		// the quit's sync is sent once, and answered before the run ends
		Assert.Single(Regex.Matches(this.Log.ToString(), "Syncing data on app quit"));
		Assert.Matches(@"on app quit[\s\S]*\[Obvador\]</color> 200 \{""_id""", this.Log.ToString());
	}
}
