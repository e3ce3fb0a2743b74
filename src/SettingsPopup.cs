/*
 * Opens the settings popup with empty texts. The same volume-saving method is passed as all three
 * actions, and dismissal is added to the cancel, no and yes buttons, so closing the popup any of
 * these ways saves the volumes to preferences. The popup is placed on a screen-space overlay
 * canvas named EmptyScaledCanvas.
 */
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.Events;

public class SettingsPopup : ObvadorPopUpMessage
{
    public static SettingsPopup Show()
    {
        return Show<SettingsPopup>(string.Empty,
                                   string.Empty,
                                   string.Empty,
                                   string.Empty,
                                   string.Empty,
                                   SaveSettings,
                                   SaveSettings,
                                   SaveSettings)
            .AddDismissActionCancelNoButton<SettingsPopup>()
            .AddDismissActionToNoButton<SettingsPopup>()
            .AddDismissActionToYesButton<SettingsPopup>();
    }

    private static void SaveSettings()
    {
        AudioManager.Instance.SavePrefVolumes();
    }

    protected override void AddToCanvas()
    {
        gameObject.AddToCanvas(RenderMode.ScreenSpaceOverlay, "EmptyScaledCanvas");
    }
}
