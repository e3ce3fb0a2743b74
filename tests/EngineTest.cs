using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests that run the game on the engine stand-in: a fresh world and device storage
/// for each test, the log kept for reading.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly StringWriter Log = new StringWriter();
	private readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	protected EngineTest()
	{
		EngineHost.Reset();
		EngineHost.PlayerPrefsPath = this.prefsPath;
		EngineHost.Output = this.Log;
		NewDevice();
	}

	/// <summary>
	/// What a device and its SDKs hold beyond its storage, and the game's statics, as on a new
	/// device: nobody signed in, no store listeners, no install attribution, no screen history.
	/// </summary>
	private static void NewDevice()
	{
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		GooglePlayGames.PlayGamesPlatform.Instance.Scores.Clear();
		FB.Logout();
		FB.FriendIds.Clear();
		Soomla.Store.StoreEvents.OnMarketPurchase = delegate { };
		Soomla.Store.StoreEvents.OnMarketItemsRefreshStarted = delegate { };
		Soomla.Store.StoreEvents.OnMarketItemsRefreshFinished = delegate { };
		Soomla.Store.StoreEvents.OnMarketItemsRefreshFailed = delegate { };
		Soomla.Store.StoreEvents.OnUnexpectedErrorInStore = delegate { };
		Soomla.Store.StoreInventory.PurchasesPaid = false;
		AppsFlyer.ConversionData = "{\"af_status\":\"Organic\"}";
		ScreenHistoryManager.screensHistory.Clear();
		HTTP.HttpRequest.Pending = 0;
		BackEndConnectionController.ActionAfterBackEndLogin = null;
		GameManager.conversionData = null;
		TabContainer.TabToOpenOnAwakeIndex = -1;
		LevelAttributes.reviveCount = 1;
		typeof(CoinPackListItemView).GetField("AlreadyAsked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(SocialManager).GetField("onAuthenticationResult", BindingFlags.NonPublic | BindingFlags.Static)
			.SetValue(null, new Action<bool>(signedIn => { }));
		typeof(FacebookHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		EngineHost.Output = Console.Out;
		File.Delete(this.prefsPath);
	}

	/// <summary>
	/// Steps frames until the condition holds, or fails after the given game seconds; each frame
	/// also lets a millisecond pass, so the server's answers can arrive.
	/// </summary>
	protected void StepUntil(Func<bool> condition, float seconds = 30)
	{
		for (var frames = 0; !condition(); frames++)
		{
			Assert.True(frames < seconds * 60, "still waiting after " + seconds + " s; log:\n" + this.Log);
			EngineHost.Step();
			System.Threading.Thread.Sleep(1);
		}
	}
}
