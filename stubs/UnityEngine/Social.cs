// Stand-in for the Unity engine: Social and the social platform interfaces (UnityEngine.SocialPlatforms).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform active;

		/// <summary>The platform in use: Unity's local one until the game sets another (e.g. Google Play Games).</summary>
		public static ISocialPlatform Active
		{
			get { return active ?? (active = new LocalPlatform()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

		/// <summary>Unity's built-in local platform: signs in a local user, keeps nothing.</summary>
		private sealed class LocalPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get; private set; }
			public string id { get { return "1000"; } }
			public string userName { get { return "Local User"; } }
			public Texture2D image { get { return null; } }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null) callback(true);
			}

			public void ReportScore(long score, string board, Action<bool> callback)
			{
				Device.Print("local leaderboard " + board + ": score " + score);
				if (callback != null) callback(authenticated);
			}

			public void ShowLeaderboardUI() { Device.Print("local leaderboard shown"); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}
