/*
 * Serializable pair of a token string and an integer version.
 */
using System;

[Serializable]
public class LoginResponseModel
{
    public string token;
    public int version;
}
