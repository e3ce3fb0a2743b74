using System;
using UnityEngine;
using ValdaRix.Singletons;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdsMgr : CodeGeneratedSingleton
{
    InterstitialAd interstitial;

    public static AdsMgr Instance
    { get { return GetSynchronousCodeGeneratedInstance<AdsMgr>(); } }

    protected override bool DontDestroySingleton
    { get { return true; } }

    protected override void InitAfterRegisteringAsSingleInstance()
    {
        base.InitAfterRegisteringAsSingleInstance();
    }

    /// <summary>
    /// Each call discards the previous interstitial and starts loading a new one.
    /// </summary>
    public void RequestInterstitial()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        interstitial.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Every request carries the same fixed test devices, keyword, targeting and extras.
    /// </summary>
    AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
                // Add a test device to receive test ads (1)
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                // Add another test device to receive test ads (2)
                .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
                // Add a keyword to search for targeted ads.
                .AddKeyword("game")
                // Set the user's gender.
                .SetGender(Gender.Male)
                // Set the user's birthday.
                .SetBirthday(new DateTime(1985, 1, 1))
                // Set the date for tag for child directed treatment
                .TagForChildDirectedTreatment(false)
                        // Extras allow you to pass any name/value pair to the ad network
                .AddExtra("color_bg", "9B30FF")
                        // Build the ad request.
                .Build();
    }


    public void ShowInterstitial()
    {
        // Shows only an ad that has finished loading.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            // Requests the next ad straight away so a later call has one loading.
            RequestInterstitial();
        }
        else
        {
            // Starts a load now so a later call may find an ad ready.
            RequestInterstitial();
            print("Interstitial is not ready yet.");
        }
    }
}
