// Stand-in for the Google Play Games plugin: the signed-in player as Social.localUser sees it.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        private readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        public bool authenticated
        {
            get { return this.platform.IsAuthenticated(); }
        }

        /// <summary>Empty while nobody is signed in.</summary>
        public string id
        {
            get { return this.authenticated ? PlayGamesPlatform.LocalUserId : string.Empty; }
        }

        public string userName
        {
            get { return this.authenticated ? PlayGamesPlatform.LocalUserName : string.Empty; }
        }

        /// <summary>The stand-in user has no picture.</summary>
        public Texture2D image
        {
            get { return null; }
        }

        public void Authenticate(Action<bool> callback)
        {
            this.platform.Authenticate(callback, false);
        }
    }
}
