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
		var gold = new System.Func<int?>(() => (int?)user.SelectToken("UserData.Character.Resources.Gold"));

		obvador.LoggedInUser.UserData.Character.Resources.Gold = 123;
		obvador.SyncData();
		StepUntil(() => gold() == 123);

		var calls = this.Server.Calls.Count;
		PlayerPrefs.SetString("obvador_token", "stale");
		obvador.SyncData();
		StepUntil(() => this.Server.Calls.Skip(calls).SkipWhile(c => !c.Contains("/login/")).Contains("PUT /users/syncData"));

		Assert.NotEqual("stale", PlayerPrefs.GetString("obvador_token"));
		Assert.Same(user, this.Server.FindUser(obvador.LoggedInUser._id));
	}

	[Fact]
	public void AnalyticsStartsASessionAndReportsAnEvent()
	{
		var obvador = this.StartAndLogIn();
		StepUntil(() => this.Server.AnalyticsLog.Any(l => l.StartsWith("users/batch/set")));

		obvador.ReportEvent("TestEvent", 5);
		StepUntil(() => this.Server.AnalyticsLog.Any(l => l.StartsWith("users/report/TestEvent")));
		Assert.Contains("\"5\"", this.Server.AnalyticsLog.Last(l => l.StartsWith("users/report/TestEvent")));
	}

	[Fact]
	public void TheFrameworkExampleLogsInGetsItsItemsAndPicksOneByNumber()
	{
		ExampleSetup.Register(this.Server.BaseUrl);
		EngineHost.LoadScene(0);
		StepUntil(() => Object.FindObjectOfType<ExampleObvador>() != null && ExampleObvador.Instance.IsLoggedIn);

		var example = ExampleObvador.Instance;
		Assert.Equal(1, example.DefaultGameItem.ExampleItemInt);
		example.ExampleObvadorFunction(2);
		Assert.Same(example.ExampleGameItems[1], example.LoggedInUser.UserData.ExampleUserItem);
	}
}
