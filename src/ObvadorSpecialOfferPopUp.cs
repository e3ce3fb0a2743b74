using ValdaRix.FSM;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// This class extends PopUpMessage
/// It makes pop-up for special offer
/// </summary>
public class ObvadorSpecialOfferPopUp : PopUpMessage
{
    public Image ItemImage;
    public Text Label1;
    public Text Label2;

    /// <summary>
    /// Shows the specified title is the pop-up message
    /// </summary>
    /// <param name="title">The message.</param>
    /// <param name="message"> the message in the pop-up</param>
    /// <param name="onCancel">The on cancel.</param>
    /// <returns></returns>
    public static ObvadorSpecialOfferPopUp Show(string title, string message, string label1, string label2, string imageName, UnityAction onCancel = null)
    {
        // The Ok label defaults to "Ok" here, and the special offer takes no separate OK callback.
        return Show<ObvadorSpecialOfferPopUp>(title, message, label1, label2, imageName, "Ok", onCancel);
    }

    /// <summary>
    /// Shows the specified title is the pop-up message
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="onOk">The on ok.</param>
    /// <param name="onCancel">The on cancel.</param>
    /// <returns></returns>
    public static Pu Show<Pu>(string title, string message, string label1, string label2, string imageName, string OkLabel = null, UnityAction onCancel = null) where Pu : ObvadorSpecialOfferPopUp
    {
        // onCancel is passed as the OK callback and the cancel callback, so any way of closing the
        // offer runs it.
        var popup = PopUpMessage.Show<Pu>(title, message, OkLabel, string.Empty, "OK", onCancel, onCancel, null);
        popup.AddDismissActionCancelNoButton().AddDismissActionToNoButton().AddDismissActionToYesButton();
        // YesButton gets the click sound here and again below, so one tap adds two sound
        // listeners.
        popup.YesButton.onClick.AddListener(() => { AudioManager.PlayEffect(HardcodedStrings.GuiClickSound); });
        popup.ItemImage.sprite = GetSpriteByName(imageName);
        popup.Label1.text = label1;
        // Hides a label when its text is empty; a null label would throw on Length.
        popup.Label1.enabled = (label1.Length > 0);
        popup.Label2.text = label2;
        popup.Label2.enabled = (label2.Length > 0);
        popup.BackgroundButton.onClick.AddListener(delegate { AudioManager.PlayEffect(HardcodedStrings.GuiClickSound); });
        popup.CancelButton.onClick.AddListener(delegate { AudioManager.PlayEffect(HardcodedStrings.GuiClickSound); });
        popup.YesButton.onClick.AddListener(delegate { AudioManager.PlayEffect(HardcodedStrings.GuiClickSound); });
        return popup;
    }

    /// <summary>
    /// Assigns the button to the right texture according to file name
    /// </summary>
    /// <param name="imageName">name of file</param>
    private static Sprite GetSpriteByName (string imageName)
    {
        // The image is looked up by name under Resources/ItemAvatars.
        Sprite sprite = Resources.Load<Sprite>(Consts.ITEM_AVATARS_PATH + imageName);

        if(sprite == null)
        {
            Debug.Log(string.Format("Could not find image '{0}'", imageName));
            // A missing image is logged and replaced by an empty sprite rather than left null.
            return new Sprite();
        }

        return sprite;

    }

    /// <summary>
    /// You cant hide the pop-up by the back system button
    /// </summary>
    protected override bool HideByBackButton
    {
        get
        {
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
