using ValdaRix.FSM;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// This class extends PopUpMessage
/// It makes a pop-up screen
/// </summary>
public class ObvadorPopUpMessage : PopUpMessage
{

    /// <summary>
    /// Shows the specified message is the pop-up message
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="onOk">The on ok.</param>
    /// <param name="onCancel">The on cancel.</param>
    /// <returns></returns>
    public static ObvadorPopUpMessage Show(string message, UnityAction onOK, UnityAction onCancel = null)
    {
        // The Ok button shows "Ok"; onCancel is optional, so the plain message needs no cancel
        // handler.
        return Show<ObvadorPopUpMessage>(message, onOK, onCancel, "Ok");
    }

    /// <summary>
    /// Shows the specified message is the pop-up message, with text on the ok button 
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="OkLabel">The ok label.</param>
    /// <param name="onOK">The on ok.</param>
    /// <param name="onCancel">The on cancel.</param>
    /// <returns></returns>
    public static ObvadorPopUpMessage Show(string message, UnityAction onOK, string OkLabel, UnityAction onCancel = null)
    {
        // Same as the overload above, but the caller chooses the Ok label text.
        return Show<ObvadorPopUpMessage>(message, onOK, onCancel, OkLabel);
    }

    /// <summary>
    /// Shows the specified message is the pop-up message
    /// </summary>
    /// <param name="message">The message.</param>
    /// <returns></returns>
    public static ObvadorPopUpMessage Show(string message)
    {
        // With no callbacks, every button only dismisses the pop-up.
        return Show<ObvadorPopUpMessage>(message, null, null, "Ok");
    }


    /// <summary>
    /// Shows the specified message is the pop-up message
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="onOk">The on ok.</param>
    /// <param name="onCancel">The on cancel.</param>
    /// <param name="OkLabel"> Override the label on the ok button </param>
    /// <returns></returns>
    public static Pu Show<Pu>(string message, UnityAction onOK, UnityAction onCancel = null, string OkLabel = null) where Pu : ObvadorPopUpMessage
    {
        // onCancel is passed for both the cancel and the no action, so either way out runs the
        // same callback.
        var popup = PopUpMessage.Show<Pu>(string.Empty, message, OkLabel, string.Empty, "OK", onOK, onCancel, onCancel);
        // Every button also dismisses the pop-up, on top of any callback it already runs.
        popup.AddDismissActionCancelNoButton().AddDismissActionToNoButton().AddDismissActionToYesButton();
        // Each tappable area plays the same click sound.
        popup.BackgroundButton.onClick.AddListener(delegate { AudioManager.PlayEffect(HardcodedStrings.GuiClickSound); });
        popup.CancelButton.onClick.AddListener(delegate { AudioManager.PlayEffect(HardcodedStrings.GuiClickSound); });
        popup.YesButton.onClick.AddListener(delegate { AudioManager.PlayEffect(HardcodedStrings.GuiClickSound); });
        return popup;
    }

    /// <summary>
    /// You cant hide the pop-up by the back system button
    /// </summary>
    protected override bool HideByBackButton
    {
        get
        {
            // Returning false keeps the system back button from closing this pop-up, so it closes
            // only through its own buttons.
            return false;
        }
    }

    /// <summary>
    /// Called when animation ends
    /// </summary>
    public void OnAnimationEdge()
    {
        // Forwards the animation-end event to the base pop-up.
        base.OnAnimationEdge();
    }
}
