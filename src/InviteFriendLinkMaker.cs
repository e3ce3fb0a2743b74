/*
 * Builds an invite link for the logged-in user and opens Android's send intent with it. CreateLink
 * first refreshes the OneSignal id through the back-end controller, then reads the user id, so a
 * user must already be logged in. NativeShare builds the intent through JNI and starts it from
 * Unity's current activity.
 */
using UnityEngine;

public class InviteFriendLinkMaker : MonoBehaviourManager
{
    private const string appsFlyerSite = "app.appsflyer.com";
    private const string appsFlyerPackageId = "com.example.game";
    private const string mediaSourceName = "recommendToFriend";

    public void CreateLink()
    {
        BackEndConnectionController.UpdateOnesignalId();
        string referrerId = ThisObvador.Instance.LoggedInUser._id;
        // The referrer's id goes into af_sub1 on the AppsFlyer URL, with pid naming the
        // recommend-to-friend media source.
        string url = $"http://{appsFlyerSite}/{appsFlyerPackageId}?pid={mediaSourceName}&android_id=bts&af_sub1={referrerId}";
        NativeShare("Come Break the Stone with me!", url);
    }

    /// <summary>
    /// This relies on AndroidJavaClass, so it works only in an Android player. The headline goes
    /// into EXTRA_SUBJECT and the text into EXTRA_TEXT, using a plain-text type.
    /// </summary>
    public static void NativeShare(object headline, string textToShare)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), headline);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), textToShare);

        var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // The intent has to be started from Unity's current activity, which is fetched from
        // UnityPlayer's static currentActivity field.
        currentActivity.Call("startActivity", intentObject);
    }
}
