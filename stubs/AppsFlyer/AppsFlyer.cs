// Stand-in for the AppsFlyer install-attribution SDK: hands the game the conversion data of this install, which a setting holds.
using System;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>
    /// The conversion data (JSON) of this install as the attribution service reports it. The default is an organic
    /// install; the host sets it from its settings to stand for an install from an invite link, e.g.
    /// {"af_status":"Non-organic","media_source":"recommendToFriend","af_sub1":"INVITING_USER_ID"}.
    /// </summary>
    public static string ConversionData = "{\"af_status\":\"Organic\"}";

    public static void setAppsFlyerKey(string devKey)
    {
        Debug.Log("AppsFlyer: dev key set");
    }

    public static void setAppID(string appId)
    {
        Debug.Log("AppsFlyer: app id " + appId);
    }

    public static void trackAppLaunch()
    {
        Debug.Log("AppsFlyer: app launch tracked");
    }

    /// <summary>Calls back with the conversion data of this install.</summary>
    public static void getConversionData(Action<string> onConversionData)
    {
        Debug.Log("AppsFlyer: conversion data " + ConversionData);
        onConversionData(ConversionData);
    }
}
