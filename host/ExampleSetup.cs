// The host: the framework example's start, as in the editor (where it logs in by itself): one scene
// with the example's install informer, its Obvador pointed at the server stand-in, and the message
// popup that says when the server cannot be reached.
using UnityEngine;

namespace Host
{
	public static class ExampleSetup
	{
		public static void Register(string serverUrl)
		{
			EngineHost.RegisterPrefab("ExampleObvador", () =>
			{
				var obvador = new GameObject("ExampleObvador").AddComponent<ExampleObvador>();
				obvador.EditorProtocol = "http";
				obvador.EditorUrlOverride = GameSetup.HostAndPort(serverUrl);
				obvador.LogResults = true;
				obvador.EditorAutoLogin = true;
				return obvador.gameObject;
			});
			GameSetup.AnalyticsSettings(serverUrl);
			EngineHost.RegisterPrefab("PopUpMessage", () => Popups.Message<PopUpMessage>().gameObject);
			Application.isEditor = true;
			EngineHost.RegisterScene("ExampleScene", () => new GameObject("Example", typeof(ExampleAppInstallInformer)));
		}
	}
}
