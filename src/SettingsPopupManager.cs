/*
 * Drives the settings panel: music and sound sliders bound to the audio manager, site, Facebook
 * and Twitter links, a support email, and Play Games sign-in and sign-out buttons. Start binds the
 * sliders, registers the button listeners and then applies the current authentication state, so
 * only one of the two sign buttons is shown.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopupManager : MonoBehaviour
{
    public Slider MusicSlider;
    public Slider SoundSlider;

    public Button OurWebsite;
    public Button OurFacebook;
    public Button OurTwitter;
    public Button SignInPlatform;
    public Button SignOutPlatform;

    private string NL = "\r\n";

    #region lifeCycle

    // Use this for initialization
    private void Start()
    {
        InitSoundEvents();
        InitButtons();
        // Passes the present Play Games state, so an already signed-in player also reports the
        // login to the back end and sees the sign-out button.
        PlatformSignInCallback(PlayGamesPlatform.Instance.IsAuthenticated());
    }

    #endregion lifeCycle

    #region buttonClick

    /// <summary>
    /// Opens the page through the Facebook app's deep link if that app's package is installed, and
    /// in a browser otherwise.
    /// </summary>
    public static void Facebook()
    {
        if (checkPackageAppIsPresent("com.facebook.katana"))
        {
            Application.OpenURL("fb://page/000000000000000");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/pages/Example-Page/000000000000000");
        }
    }

    /// <summary>
    /// Asks Android's package manager, through JNI, for all installed packages and compares each
    /// package name with the given one. It returns on the first match, so the cost grows with the
    /// number of installed apps.
    /// </summary>
    private static bool checkPackageAppIsPresent(string package)
    {
        // check package app
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

        // A flags value of 0 asks for basic package info only.
        AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int size = appList.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
            string packageNew = appInfo.Get<string>("packageName");
            if (packageNew.CompareTo(package) == 0)
            {
                return true;
            }
        }
        return false;
    }

    private void InitButtons()
    {
        OurWebsite.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.studio.example/");
        });
        OurFacebook.onClick.AddListener(() =>
        {
            Facebook();
        });
        OurTwitter.onClick.AddListener(() =>
        {
            Application.OpenURL("https://twitter.com/ExampleHandle");
        });

        SignOutPlatform.onClick.AddListener(() =>
        {
			ObvadorPopUpMessage.Show("Are you sure you want to log out? Your progress will be saved and the game will Quit.",
							 SocialManager.Instance.SignOut, null);
        });

        // Clears any queued post-login action and both the Play Games and back-end sessions before
        // logging in again, so sign-in starts fresh. The callback then updates the buttons.
        SignInPlatform.onClick.AddListener(() =>
        {
            BackEndConnectionController.ActionAfterBackEndLogin = null;
            PlayGamesPlatform.Instance.SignOut();
            ThisObvador.Instance.Logout();
            GameManager.Instance.LoginSocialNetwork(PlatformSignInCallback);
        });
    }

    /// <summary>
    /// Reports to the back end only on success, but toggles the buttons either way. For example,
    /// false shows sign-in and hides sign-out.
    /// </summary>
    private void PlatformSignInCallback(bool isLoggedIn)
    {
        if (isLoggedIn)
        {
            BackEndConnectionController.PlatformLoginCallback(isLoggedIn);
        }

        SignInPlatform.gameObject.SetActive(!isLoggedIn);
        SignOutPlatform.gameObject.SetActive(isLoggedIn);
    }

    #endregion buttonClick

    private void InitSoundEvents()
    {
        MusicSlider.maxValue = 1f;
        // Sound effects are capped at 0.5 while music goes up to 1. Because the caps are set
        // before the stored values are read, a stored sound volume above 0.5 is clamped to 0.5.
        SoundSlider.maxValue = 0.5f;
        MusicSlider.value = AudioManager.Instance.getMusicVolume();
        SoundSlider.value = AudioManager.Instance.getSoundEffectVolume();

        // The listeners are added after the initial values are set, so loading the stored volumes
        // does not call the setters back.
        MusicSlider.onValueChanged.AddListener(value =>
        {
            AudioManager.Instance.setMusicVolume(value);
        });
        SoundSlider.onValueChanged.AddListener(value =>
        {
            AudioManager.Instance.setSoundEffectVolume(value);
        });
    }

    public void SendSupportEmail()
    {
        string email = "contact@support.example";
        string subject = MyEscapeURL("Break The Stone Support Request");
        // The blank lines leave space for the user's description above the device details.
        string body = MyEscapeURL("In English, please describe your issue below:" + NL + NL + NL + NL + GetDeviceDetails());
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    /// <summary>
    /// Adds only the logged-in user's id, between two separator lines, so support can identify the
    /// account.
    /// </summary>
    private string GetDeviceDetails()
    {
        string separationLine = "================================================= ";
        string body = "Please do not delete the text below this line";
        body += NL + separationLine + NL;
        body += string.Format("{0}: {1}" + NL, "User ID", ThisObvador.Instance.LoggedInUser._id);
        body += NL + separationLine + NL;

        return body;
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
