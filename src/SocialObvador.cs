/*
 * Holds Facebook invite and request id lists, which start empty, plus an invite count and an
 * access token.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocialObvador {
	public List<string> fbInvitedFriends = new List<string>();
	public List<string> fbRequestsSent = new List<string>();
	public int fbInvitedFriendsCount;
	public string fbAccessToken;
}
