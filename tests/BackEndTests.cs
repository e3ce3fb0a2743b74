using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Login, data load, sync and analytics between the game's own classes and the server stand-in.
/// </summary>
public class BackEndTests : BackEndTest
{
	[Fact]
	public void ANewDeviceLogsInGetsItsDataAndTheGameDataAndStartsWithTheDefaultCharacter()
	{
		var obvador = this.StartAndLogIn();

		var user = this.Server.FindUser(obvador.LoggedInUser._id);
		Assert.NotNull(user);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, (string)user["providerIds"]["device"]);

		Assert.True(obvador.Data.isDataLoaded());
		Assert.Equal(1, obvador.Data.Stones.GetFirstStone().Id);
		Assert.Contains("gold_pack_1", obvador.Data.StoreItemCollection.Items.Keys);
		Assert.Contains("ach1002", obvador.Data.Achievements.items.Keys);

		var character = obvador.LoggedInUser.UserData.Character;
		Assert.Equal(0, character.Resources.Gold);
		Assert.True(character.InFightTutorial);
		Assert.Equal(VirtualItemId.gloves0, character.Equipment[ItemType.Gloves]);
		Assert.NotNull(obvador.GameData.CrossPromotion);
	}

	[Fact]
	public void SyncStoresTheUserDataAndARejectedTokenLogsInAgain()
	{
		var obvador = this.StartAndLogIn();
		var user = this.Server.FindUser(obvador.LoggedInUser._id);
		// Reads the gold on the server's stored copy of the user each time it is called, or null
		// while that path is missing, so StepUntil can poll it.
		var gold = new System.Func<int?>(() => (int?)user.SelectToken("UserData.Character.Resources.Gold"));

		obvador.LoggedInUser.UserData.Character.Resources.Gold = 123;
		obvador.SyncData();
		StepUntil(() => gold() == 123);

		var calls = this.Server.Calls.Count;
		// Overwrites the saved token, so the next sync is refused and has to go through a new
		// login before it succeeds.
		PlayerPrefs.SetString("obvador_token", "stale");
		obvador.SyncData();
		// SkipWhile drops every later call before the first login request, so this only passes
		// once a sync follows that login.
		StepUntil(() => this.Server.Calls.Skip(calls).SkipWhile(c => !c.Contains("/login/")).Contains("PUT /users/syncData"));

		Assert.NotEqual("stale", PlayerPrefs.GetString("obvador_token"));
		// The same server object means the new login reached the existing account rather than
		// creating another user.
		Assert.Same(user, this.Server.FindUser(obvador.LoggedInUser._id));

		// Syncs outside the periodic one, as when the app goes to the background, add no second period.
		calls = this.Server.Calls.Count;
		for (var pause = 0; pause < 2; pause++)
		{
			EngineHost.ApplicationPause(true);
			EngineHost.ApplicationPause(false);
		}
		// Waits for at least two syncs from the pauses and for no HTTP request still in flight, so
		// the counting below starts from a quiet state.
		StepUntil(() => this.Server.Calls.Skip(calls).Count(c => c == "PUT /users/syncData") >= 2 && HTTP.HttpRequest.Pending == 0);
		calls = this.Server.Calls.Count;
		// 14 × 60 = 840 frames, each followed by at least 1 ms of sleep, give the periodic sync
		// real time to fire. Only the syncs in this window are counted.
		for (var frame = 0; frame < 14 * 60; frame++)
		{
			EngineHost.Step();
			System.Threading.Thread.Sleep(1);
		}
		Assert.InRange(this.Server.Calls.Skip(calls).Count(c => c == "PUT /users/syncData"), 1, 3);
	}

	[Fact]
	public void AnalyticsStartsASessionAndReportsAnEvent()
	{
		var obvador = this.StartAndLogIn();
		// The session counts as started once a users/batch/set entry reaches the analytics log,
		// and only then is the event reported.
		StepUntil(() => this.Server.AnalyticsLog.Any(l => l.StartsWith("users/batch/set")));

		obvador.ReportEvent("TestEvent", 5);
		StepUntil(() => this.Server.AnalyticsLog.Any(l => l.StartsWith("users/report/TestEvent")));
		// The value 5 must appear in quotes in the logged report, that is, sent as a string.
		Assert.Contains("\"5\"", this.Server.AnalyticsLog.Last(l => l.StartsWith("users/report/TestEvent")));
	}

	[Fact]
	public void TheFrameworkExampleLogsInGetsItsItemsAndPicksOneByNumber()
	{
		ExampleSetup.Register(this.Server.BaseUrl);
		EngineHost.LoadScene(0);
		// FindObjectOfType is checked first, so Instance is read only after the example object
		// exists.
		StepUntil(() => Object.FindObjectOfType<ExampleObvador>() != null && ExampleObvador.Instance.IsLoggedIn);

		var example = ExampleObvador.Instance;
		Assert.Equal(1, example.DefaultGameItem.ExampleItemInt);
		example.ExampleObvadorFunction(2);
		// Picking number 2 selects ExampleGameItems[1], so the number given to
		// ExampleObvadorFunction counts from one.
		Assert.Same(example.ExampleGameItems[1], example.LoggedInUser.UserData.ExampleUserItem);
	}

	[Fact]
	public void TheFrameworkExampleWhoseDataCannotBeFetchedAfterItsLoginSaysThereIsNoConnection()
	{
		ExampleSetup.Register(this.Server.BaseUrl);
		EngineHost.LoadScene(0);
		StepUntil(() => this.Server.Calls.Any(call => call.Contains("/login/")));
		// The network goes once the login is answered, before the game data is asked for.
		System.Threading.Thread.Sleep(1000);
		// With the server gone, the example's game data request fails, and the game must show a
		// popup rather than throw.
		this.Server.Dispose();
		StepUntil(() => Object.FindObjectOfType<PopUpMessage>() != null);
		Assert.Equal("No internet connection.", Object.FindObjectOfType<PopUpMessage>().Message.text);
		// No NullReferenceException in the log shows that the failed fetch was handled and did not
		// stop partway.
		Assert.DoesNotContain("NullReferenceException", this.Log.ToString());
	}
}
