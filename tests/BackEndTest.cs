using StandInServer;
using UnityEngine;
using ValdaRix.AppMan;

/// <summary>
/// Base of the tests that reach the server stand-in: it runs in-process on a free loopback port,
/// and the game is pointed at it through its own settings, as Resources prefabs of its singletons.
/// </summary>
public abstract class BackEndTest : EngineTest
{
	protected readonly GameServer Server = new GameServer(GameServer.FindDataFolder());

	protected BackEndTest()
	{
		var baseUrl = this.Server.Start();
		EngineHost.RegisterPrefab("ThisObvador", () =>
		{
			var obvador = new GameObject("ThisObvador").AddComponent<ThisObvador>();
			obvador.MobileProtocol = "http";
			obvador.MobileUrlOverride = baseUrl.Substring("http://".Length).TrimEnd('/');
			obvador.AutoSync = true;
			return obvador.gameObject;
		});
		EngineHost.RegisterPrefab("AppManAPI", () =>
		{
			var appMan = new GameObject("AppManAPI").AddComponent<AppManAPI>();
			appMan.EditorUrlOverride = this.Server.AnalyticsUrl;
			appMan.LogResults = true;
			return appMan.gameObject;
		});
	}

	public override void Dispose()
	{
		base.Dispose();
		this.Server.Dispose();
	}

	/// <summary>Starts the game's back end as the start does, and waits for the login.</summary>
	protected ThisObvador StartAndLogIn()
	{
		var obvador = ThisObvador.Instance;
		StepUntil(() => obvador.IsLoggedIn && obvador.LoggedInUser._id != null);
		return obvador;
	}
}
