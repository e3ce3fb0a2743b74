/*
 * Shows a full-screen Unity Ads video that pauses the game and reports the viewer's result to
 * caller-supplied callbacks. A finished view runs the success callback; any other result can show
 * an error popup, runs the optional cancel callback and clears the static flag. On unsupported
 * platforms only a popup appears and neither callback runs.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;

public class AdsController{

    /// <summary>
    /// Static, so it is shared by every controller instance; set before an ad is shown.
    /// </summary>
    public static bool isGoingToShowAd = false;
    public void ShowAds(Action OnOk, Action OnCancel = null,bool showErrorMessage = true)
    {
        if (Advertisement.isSupported)
        {
            isGoingToShowAd = true;
            ShowOptions options = new ShowOptions();
            options.pause = true;
            // The result callback runs after the ad closes, not during this call.
            options.resultCallback = (ShowResult result) => {
                
                    switch (result)
                    {
                        case ShowResult.Finished:
                            OnOk();
                        break;
                    // Skipped and failed results both land here.
                    default:

                        if (showErrorMessage)
                        {
                            ObvadorPopUpMessage.Show("There was an error, or you didn't finish the ad, please try again.");
                        }
                            if (OnCancel != null)
                            {
                                OnCancel();
                            }
                            isGoingToShowAd = false;
                        break;
                    }
                };
             // No placement id is passed.
             Advertisement.Show(null, options);
        }
        else
        {
           ObvadorPopUpMessage.Show("Platform not supported");
        }
    }
}
