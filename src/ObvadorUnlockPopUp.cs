using ValdaRix.FSM;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// This class extends PopUpMessage
/// It makes pop-up when a power-up or fighter is unlocked
/// </summary>
public class ObvadorUnlockPopUp : PopUpMessage
{
    /// <summary>
    /// Avatar of the unlocked power-up or fighter.
    /// </summary>
    public Image ItemImage;

    /// <summary>
    /// Shows the specified title is the pop-up message
    /// </summary>
    /// <param name="unlockName">Name of power-up or fighter unlocked</param>
    /// <param name="message"> the message in the pop-up</param>
    /// <param name="imageName"> name of file which hold the avatar of the power-up or fighter </param>
    /// <param name="onCancel">The on cancel.</param>
    /// <returns></returns>
    public static ObvadorUnlockPopUp Show(string unlockName, string message, string imageName, UnityAction onOk = null)
    {
        return Show<ObvadorUnlockPopUp>(unlockName, message, imageName, onOk);
    }

    /// <summary>
    /// Shows the specified title is the pop-up message
    /// </summary>
    /// <param name="unlockName">Name of power-up or fighter unlocked</param>
    /// <param name="message"> the message in the pop-up</param>
    /// <param name="imageName"> name of file which hold the avatar of the power-up or fighter </param>
    /// <param name="onOk">this method gets called when OK is pressed</param>
    /// <returns></returns>
    public static Pu Show<Pu>(string unlockName, string message, string imageName, UnityAction onOk = null) where Pu : ObvadorUnlockPopUp
    {
        // onOk runs from both OK and cancel, so closing the pop-up always counts as acknowledging
        // the unlock.
        var popup = PopUpMessage.Show<Pu>(unlockName, message, "Ok", string.Empty, "OK", onOk, onOk, null);
        // There is no cancel-button dismiss action, and no cancel sound further down.
        popup.AddDismissActionToNoButton().AddDismissActionToYesButton();
        popup.ItemImage.sprite = GetSpriteByName(imageName);

        popup.BackgroundButton.onClick.AddListener(delegate { AudioManager.PlayEffect(HardcodedStrings.GuiClickSound); });
        popup.YesButton.onClick.AddListener(delegate { AudioManager.PlayEffect(HardcodedStrings.GuiClickSound); });

        // Confetti is shown only when a fight screen exists; outside a fight the pop-up appears
        // without it.
        if (GameManager.Instance.FightGui != null)
        {
            GameManager.Instance.FightGui.Confetti.SetActive(true);
        }
        return popup;
    }



    /// <summary>
    /// Assigns the button to the right texture according to file name
    /// </summary>
    /// <param name="imageName">name of file</param>
    private static Sprite GetSpriteByName(string imageName)
    {
        // Loads from Resources/ItemAvatars; a missing image is logged and an empty sprite is used.
        Sprite sprite = Resources.Load<Sprite>(Consts.ITEM_AVATARS_PATH + imageName);

        if(sprite == null)
        {
            Debug.Log(string.Format("Could not find image '{0}'", imageName));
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
