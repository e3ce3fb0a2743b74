using ValdaRix;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// This class extends ObvadorPopUpMessage
/// It makes pop-up for rating the game
/// </summary>
public class RateUsPopupMessage : ObvadorPopUpMessage
{
    /// <summary>
    /// Shows the specified title is the pop-up message
    /// </summary>
    /// <param name="title"> the title of the pop-up</param>
    /// <param name="message">The message.</param>
    /// <param name="onRating"> the code to run when ok is pressed </param>
    /// <param name="onCancel">The on cancel.</param>
    /// <returns></returns>
    public static RateUsPopupMessage Show(string title, string message, UnityAction<int> onRating, UnityAction onCancel = null)
    {
        // onRating receives the star count chosen in the pop-up.
        return Show<RateUsPopupMessage>(title, message, onRating, onCancel);
    }

    /// <summary>
    /// Shows the specified title is the pop-up message
    /// </summary>
    /// <param name="title"> the title of the pop-up</param>
    /// <param name="message">The message.</param>
    /// <param name="onRating"> the code to run when ok is pressed </param>
    /// <param name="onCancel">The on cancel.</param>
    /// <returns></returns>
    public static Pu Show<Pu>(string title, string message, UnityAction<int> onRating, UnityAction onCancel = null) where Pu : RateUsPopupMessage
    {
        // The star rating is read when Ok is pressed, not when the pop-up opens, so it holds the
        // player's final choice.
        UnityAction okMethod = () => onRating(StarRatingGui.starRating);
        // onCancel is used for both cancel and no; the Ok label is always "Ok".
        var popup = PopUpMessage.Show<Pu>(title, message, "Ok", string.Empty, "OK", okMethod, onCancel, onCancel);
        // Every button also dismisses the pop-up after its callback.
        popup.AddDismissActionCancelNoButton().AddDismissActionToNoButton().AddDismissActionToYesButton();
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
            // The back button cannot close the rating pop-up.
            return false;
        }
    }

    /// <summary>
    /// Called when animation ends
    /// </summary>
    public void OnAnimationEdge()
    {
        base.OnAnimationEdge();
    }
}
