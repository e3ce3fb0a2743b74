/*
 * Shows a pause pop-up that freezes game time and tracks the latest one in a static field. Show
 * dismisses any earlier pop-up, records the caller's time scale, sets Time.timeScale to zero and
 * stores the new pop-up. DiscardInstance, wired to the resume button, dismisses it and restores
 * the recorded scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObvadorPauseGamePopUp : PopUpMessage
{
    public Button ResumeButton;

    static ObvadorPauseGamePopUp instance;
    static float savedTimeScale;

    public static ObvadorPauseGamePopUp Show(float timeScale) 
    {
        return Show<ObvadorPauseGamePopUp>(timeScale);
    }

    public static T Show<T>(float timeScale) where T : ObvadorPauseGamePopUp
    {
        T tempInstance = Show<T>(string.Empty, string.Empty, "Resume", string.Empty, "OK")
                    .AddDismissActionCancelNoButton<T>()
                    .AddDismissActionToNoButton<T>()
                    .AddDismissActionToYesButton<T>();

        tempInstance.ResumeButton.onClick.AddListener(DiscardInstance);
        // The previous pop-up goes first, so the pause set below stays.
        if (instance != null)
        {
            DiscardInstance();
        }
        // Example: Show(1f) stores 1 here, so resuming sets Time.timeScale back from 0 to 1.
        savedTimeScale = timeScale;
        Time.timeScale = 0;
        instance = tempInstance;
        return tempInstance;
    }

    public static void DiscardInstance()
    {
        if (instance)
        {
            instance.Dismiss();
            Time.timeScale = savedTimeScale;
        }
    }

    public void OnAnimationEdge()
    {
        base.OnAnimationEdge();
    }

    override protected bool HideByBackButton
    {
        get
        {
            return false;
        }
    }
}
