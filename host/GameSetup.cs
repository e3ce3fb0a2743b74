// The host: the engine's part for this game: its settings, build order, scenes, prefabs and art.
using UnityEngine;
using ValdaRix.AppMan;

namespace Host
{
	public static class GameSetup
	{
		/// <summary>Scene names in build order: the splash first, the fight at build index 3.</summary>
		public static readonly string[] BuildOrder =
		{
			"SceneSplash", "SceneMain", "ScenePreFight", "SceneFight", "SceneRewards", "SceneFacebookInvites"
		};

		/// <summary>Registers everything the game loads (and its layer names), with its server settings pointed at serverUrl.</summary>
		public static void Register(string serverUrl)
		{
			Settings(serverUrl);
			EngineHost.RegisterLayer(8, "Background");
			EngineHost.RegisterScene(BuildOrder[0], SplashScene.Build);
			EngineHost.RegisterScene(BuildOrder[1], MainScene.Build);
			EngineHost.RegisterScene(BuildOrder[2], PreFightScene.Build);
			EngineHost.RegisterScene(BuildOrder[3], FightScene.Build);
			EngineHost.RegisterScene(BuildOrder[4], RewardsScene.Build);
			EngineHost.RegisterScene(BuildOrder[5], FacebookScene.Build);
			Art.Register();
			Popups.Register();
			FightScene.RegisterPrefabs();
			PreFightScene.RegisterPrefabs();
			RewardsScene.RegisterPrefabs();
			FacebookScene.RegisterPrefabs();
		}

		/// <summary>
		/// The inspector settings of the back-end singletons, as Resources prefabs that UnitySingleton
		/// instantiates: the game server at serverUrl and the analytics server beside it.
		/// </summary>
		public static void Settings(string serverUrl)
		{
			EngineHost.RegisterPrefab("ThisObvador", () =>
			{
				var obvador = new GameObject("ThisObvador").AddComponent<ThisObvador>();
				obvador.MobileProtocol = "http";
				obvador.MobileUrlOverride = HostAndPort(serverUrl);
				obvador.AutoSync = true;
				obvador.LogResults = true;
				return obvador.gameObject;
			});
			AnalyticsSettings(serverUrl);
		}

		public static void AnalyticsSettings(string serverUrl)
		{
			EngineHost.RegisterPrefab("AppManAPI", () =>
			{
				var appMan = new GameObject("AppManAPI").AddComponent<AppManAPI>();
				appMan.EditorUrlOverride = serverUrl + "appman/";
				appMan.LogResults = true;
				return appMan.gameObject;
			});
		}

		/// <summary>"127.0.0.1:PORT" of "http://127.0.0.1:PORT/".</summary>
		public static string HostAndPort(string serverUrl)
		{
			return new System.Uri(serverUrl).Authority;
		}
	}
}
