// Stand-in for the Unity engine: legacy Unity Ads (UnityEngine.Advertisements). An ad shows at once and reports NextResult.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>Test setting: what the next ads report (Finished unless a test says otherwise).</summary>
		public static ShowResult NextResult = ShowResult.Finished;

		public static bool isSupported { get { return true; } }
		public static bool allowPrecache { get; set; }

		public static void Initialize(string appId, bool testMode = false)
		{
			Device.Print("unity ads initialized (" + appId + ")");
		}

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			Device.Print("unity ad shown" + (zoneId == null ? "" : " (" + zoneId + ")") + ": " + NextResult);
			if (options != null && options.resultCallback != null) options.resultCallback(NextResult);
		}
	}
}
