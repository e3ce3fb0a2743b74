// Stand-in for the Google Play Games plugin: signs in a local stand-in user; scores are kept in memory and printed.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static string localUserId;

        /// <summary>The stand-in user that Authenticate signs in: the owner of this device (one a PlayerPrefs file) unless set.</summary>
        public static string LocalUserId
        {
            get { return localUserId ?? "g" + SystemInfo.deviceUniqueIdentifier; }
            set { localUserId = value; }
        }

        public static string LocalUserName = "Local Player";

        private static PlayGamesPlatform instance;
        private readonly PlayGamesLocalUser user;
        private bool authenticated;

        private PlayGamesPlatform()
        {
            this.user = new PlayGamesLocalUser(this);
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        /// <summary>The scores reported, by leaderboard id.</summary>
        public Dictionary<string, List<long>> Scores { get; } = new Dictionary<string, List<long>>();

        public ILocalUser localUser
        {
            get { return this.user; }
        }

        /// <summary>Creates the platform once; later calls keep it (and its signed-in player).</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored in this stub, unlike the real plugin, which sets up its
            // client with it.
            if (instance == null) instance = new PlayGamesPlatform();
        }

        /// <summary>Makes this platform the one Social talks to.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// Signs in at once, ignores silent, and always calls back true, whereas the real plugin
        /// can fail or show a sign-in screen.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            this.authenticated = true;
            Debug.Log("Google Play Games: " + LocalUserName + " (" + LocalUserId + ") signed in");
            callback(true);
        }

        public bool IsAuthenticated()
        {
            return this.authenticated;
        }

        public void SignOut()
        {
            this.authenticated = false;
            Debug.Log("Google Play Games: signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!this.authenticated)
            {
                Debug.Log("Google Play Games: score " + score + " for " + board + " not reported, nobody is signed in");
                callback(false);
                return;
            }

            if (!this.Scores.ContainsKey(board))
            {
                this.Scores[board] = new List<long>();
            }

            this.Scores[board].Add(score);
            Debug.Log("Google Play Games: score " + score + " reported for " + board);
            callback(true);
        }

        /// <summary>
        /// Only prints the scores held in memory, whereas the real plugin opens its leaderboard
        /// screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            if (!this.authenticated)
            {
                Debug.Log("Google Play Games: leaderboards not shown, nobody is signed in");
                return;
            }

            foreach (KeyValuePair<string, List<long>> board in this.Scores)
            {
                Debug.Log("Google Play Games: leaderboard " + board.Key + ": " + string.Join(", ", board.Value));
            }

            Debug.Log("Google Play Games: leaderboards shown");
        }
    }
}
