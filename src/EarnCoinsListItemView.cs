/*
 * A shop row whose buy button plays an ad instead of buying. The callback handed to ShowAds
 * redeems 50 gold and shows a thank-you popup.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class EarnCoinsListItemView : BaseListItemView
{
    /// <summary>
    /// Sets the allow precache, and init advertisements.
    /// </summary>
    private void Awake()
    {
        if (Advertisement.isSupported)
        {
           Advertisement.allowPrecache = true;
           Advertisement.Initialize(Consts.UNITYADS_GAMEID);    
                  
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }
    public override void OnBuyClick()
    {
        GameManager.Instance.Ads.ShowAds(
            (() => { GameManager.Instance.Store.RedeemGold(50); ObvadorPopUpMessage.Show("Thank you, here is youre gold."); }));
    }
}
