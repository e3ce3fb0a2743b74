using Host;
using StandInServer;

/// <summary>
/// Base of the tests that reach the server stand-in: it runs in-process on a free loopback port,
/// and the game is pointed at it through its own settings, as the host registers them.
/// </summary>
public abstract class BackEndTest : EngineTest
{
	protected readonly GameServer Server = new GameServer(GameServer.FindDataFolder());

	protected BackEndTest()
	{
		GameSetup.Settings(this.Server.Start());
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
