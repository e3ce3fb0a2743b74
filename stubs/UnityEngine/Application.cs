// Stand-in for the Unity engine: Application (level loading, device facts, URLs and quit printed as device lines).
namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(int index) { SceneLoading.Request(index); }
		public static void LoadLevel(string name) { SceneLoading.Request(SceneLoading.IndexOf(name)); }
		public static AsyncOperation LoadLevelAsync(int index) { return SceneLoading.Request(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneLoading.Request(SceneLoading.IndexOf(name)); }

		public static int loadedLevel { get { return SceneLoading.loadedLevel; } }
		public static string loadedLevelName { get { return SceneLoading.NameOf(SceneLoading.loadedLevel); } }

		public static void OpenURL(string url) { Device.Print("open url " + url); }

		/// <summary>Asks to quit: printed, EngineHost.QuitRequested is set; the host ends the run.</summary>
		public static void Quit()
		{
			Device.Print("quit");
			EngineHost.QuitRequested = true;
		}

		/// <summary>False: the game runs as on a device. The host's framework example runs as in the editor.</summary>
		public static bool isEditor { get; set; }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isConsolePlatform { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Store; } }

		/// <summary>Reachable unless a test says otherwise.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The game's version (a player setting; the host may set it).</summary>
		public static string version { get; set; } = "1.0";
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum ApplicationInstallMode
	{
		Unknown,
		Store,
		DeveloperBuild,
		Adhoc,
		Enterprise,
		Editor
	}
}
