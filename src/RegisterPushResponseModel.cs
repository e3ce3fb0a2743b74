/*
 * Serializable holder for a single success flag and no other data.
 */
using System;

[Serializable]
public class RegisterPushResponseModel
{
    public bool success;
}
