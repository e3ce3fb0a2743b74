/*
 * A new instance starts with SessionCount 1 and LastLoginDate set to the local DateTime.Now.
 */
using UnityEngine;
using System;

public class SessionInfo
{
	public DateTime LastLoginDate;
	public int SessionCount;
    public bool isAlreadyShownFacebook3LoginMessage;

	public SessionInfo()
	{
		SessionCount = 1;
		LastLoginDate = DateTime.Now;
	}
}
