/*
 * Shows a pop-up offering one purchasable item, built on the shared PopUpMessage display. The
 * static Show builds the base pop-up, makes its buttons dismiss it and play a click sound, binds
 * the item view to the given sku, and can switch to a sale look. The back button does not hide it.
 */
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MiniShopPopUpMessage : PopUpMessage
{

    public Image SaleBoard;
    public Image Panel;
    public Text NogText;
    public CoinPackListItemView item;

    public static MiniShopPopUpMessage Show(VirtualItemId sku, UnityAction callback, bool isSpecialOffer = false)
    {
        return Show<MiniShopPopUpMessage>(callback, isSpecialOffer, sku);
    }

    public static T Show<T>(UnityAction callback, bool isSpecialOffer, VirtualItemId sku) where T : MiniShopPopUpMessage
    {
        // The one callback fills all three callback arguments of the base Show, so whichever
        // action ends the pop-up runs the same code.
        T tempInstance = Show<T>(string.Empty, string.Empty, "Ok", string.Empty, "OK", callback, callback, callback)
                    .AddDismissActionCancelNoButton<T>()
                    .AddDismissActionToNoButton<T>()
                    .AddDismissActionToYesButton<T>();
        tempInstance.BackgroundButton.onClick.AddListener(() => AudioManager.PlayEffect(HardcodedStrings.GuiClickSound));
        tempInstance.CancelButton.onClick.AddListener(() => AudioManager.PlayEffect(HardcodedStrings.GuiClickSound));
        // Sku has to be set before RefreshItem, or the view would refresh with its previous item.
        tempInstance.item.Sku = sku;
        tempInstance.item.RefreshItem();
        // Only special offers change the panel sprite, NogText and SaleBoard; otherwise they keep
        // their prefab state.
        if (isSpecialOffer)
        {
            tempInstance.Panel.SetSpriteFromPath("Gui/SaleContianer");
            tempInstance.NogText.enabled = false;
            tempInstance.SaleBoard.enabled = true;
             
        }
        return tempInstance;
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
