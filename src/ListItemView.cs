/*
 * Renders one character item in the shop list and handles locked, buy and equip clicks. Setting
 * Item casts it to ObvadorVirtualStoreItem, loads its sprite and runs UpdateUI, which works out
 * each widget's visibility from the logged-in character's unlocked, owned and equipped state. Each
 * row subscribes UpdateUI in Awake to EquippedItemsChangedListener, and buying or equipping
 * notifies that listener after changing the character. Awake must run before Item is set, because
 * UpdateUI uses the game objects that Awake caches.
 */
using System;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

public class ListItemView : BaseListItemView
{


    /// <summary>
    /// Stays null when Item is not an ObvadorVirtualStoreItem, and UpdateUI then returns at once.
    /// </summary>
    private ObvadorVirtualStoreItem data;

    [SerializeField]
    protected Button EquipButton;
    [SerializeField]
    protected Text EquipButtonLabel;
    [SerializeField]
    protected Image EquippedIcon;
    [SerializeField]
    protected Text NameLabel;
    [SerializeField]
    protected Text DescriptionText;
    [SerializeField]
    protected Image ItemImage;
    [SerializeField]
    protected Image ItemBackgroundImage;
    [SerializeField]
    protected Button LockedButton;
    [SerializeField]
    protected Text PriceLabel;
    [SerializeField]
    protected Image PriceIcon;
    [SerializeField]
    protected Text AmountLabel;
    [SerializeField]
    protected Image RecentlyUnlockedBadge;

    private GameObject BuyButtonGameobject;
    private GameObject EquipButtonGameobject;
    private GameObject LockedButtonGameobject;
    private GameObject EquippedIconGameobject;
    private GameObject AmountLabelGameObject;
    private GameObject RecentlyUnlockedBadgeGameObject;



    /// <summary>
    /// Caches the game objects and listens to equipped items changes.
    /// </summary>
    public void Awake()
    {
        LockedButtonGameobject = LockedButton.gameObject;
        BuyButtonGameobject = BuyButton.gameObject;
        EquipButtonGameobject = EquipButton.gameObject;
        EquippedIconGameobject = EquippedIcon.gameObject;
        AmountLabelGameObject = AmountLabel.gameObject;
        RecentlyUnlockedBadgeGameObject = RecentlyUnlockedBadge.gameObject;

        ThisObvador.Instance.EquippedItemsChangedListener.AddListenerWithSender(this, UpdateUI, false);

    }

    /// <summary>
    /// Called when the item changed.
    /// </summary>
    protected override void OnItemChanged()
    {

        data = Item as ObvadorVirtualStoreItem;

        if (data != null)
        {
            // The path is ITEM_AVATARS_PATH plus the item's Image name; when no sprite loads, the
            // prefab's image is kept.
            var sprite = Resources.Load<Sprite>(Consts.ITEM_AVATARS_PATH + data.Image);

            if (sprite != null)
            {
                ItemImage.sprite = sprite;
            }

            UpdateUI();
        }
    }

    /// <summary>
    /// Update user interface.
    /// </summary>
    protected override void UpdateUI()
    {
        // Serves as a guard for rows not yet set up or not yet given their item.
        if (NameLabel == null || data == null)
        {
            return;
        }

        var character = ThisObvador.Instance.LoggedInUser.UserData.Character;

        NameLabel.text = data.Name;
        DescriptionText.text = data.Description;        
        PriceLabel.text = data.GetPriceString();
        BuyButtonLabel.text = "Buy";

        // A locked item shows only the locked button, and an unlocked item shows Buy until the
        // character owns it.
        LockedButtonGameobject.SetActive(!character.UnlockedItems.Contains(data.Id));
        BuyButtonGameobject.SetActive(character.UnlockedItems.Contains(data.Id) && !character.isItemOwned(data));

        // At most one of the equipped icon and the equip button shows, and Equip appears only for
        // an owned item that is not worn.
        EquippedIconGameobject.SetActive(character.isItemAlreadyEquipped(data));
        EquipButtonGameobject.SetActive(!character.isItemAlreadyEquipped(data) && character.isItemOwned(data));

        // update price colors and amount
        PriceIcon.enabled = PriceLabel.enabled = !LockedButtonGameobject.activeSelf && !character.isItemOwned(data);

        if (data.Id == VirtualItemId.SlowClock)
        {
            PriceLabel.enabled = false;
        }
        
        // Special items show how many the character holds and hide the background image.
        if (this.data.Type == ItemType.Special)
        {
            int itemAmount = ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.Specials.GetSpecialAmountByVirtualItemId(this.data.Id);
            AmountLabelGameObject.SetActive(true);
            AmountLabel.text = itemAmount.ToString();
            ItemBackgroundImage.enabled = false;

        }

        this.RecentlyUnlockedBadgeGameObject.SetActive(character.IsRecentlyUnlocked(data.Id));
    }

    public void OnLockedClick()
    {        
        // LockProperty serves as the threshold for either unlock type. A HighScore item with 500
        // reads "reach an HighScore of 500". Any other type with 3 reads "invite 3 Facebook
        // friends", and with 1 the "s" is dropped.
        var unlockNumber  = data.LockProperty;

        var unlockWithScoreText = "reach an HighScore of " + unlockNumber;
        var unlockWithFBText = string.Format("invite {0} Facebook friend{1}", unlockNumber, (unlockNumber > 1 ? "s" : string.Empty));

        var lockMessage = data.LockType == UnlockType.HighScore ? unlockWithScoreText : unlockWithFBText;

        ObvadorPopUpMessage.Show(string.Format("{0} is locked.\n\nYou need to {1} to unlock this item.", data.Name, lockMessage));
    }

    public void OnEquipClick()
    {
        // Equips first and redraws this row, then notifies the listener so subscribed rows redraw
        // from the updated character, and last fires an event named "Equip_" plus the Id.
        ThisObvador.Instance.LoggedInUser.UserData.Character.EquipItem(data);
        UpdateUI();

        // notify items changed in shop 
        ThisObvador.Instance.EquippedItemsChangedListener.NotifyListeners();

       
        ThisObvador.Instance.TriggerEvent("Equip_" + data.Id);
    }

    /// <summary>
    /// Called when the buy button is clicked.
    /// </summary>
    public override void OnBuyClick()
    {
        // Market items go through StoreInventory.BuyItem. Any other item must be unlocked and
        // affordable at Price before the game store purchases it.
        try
        {
            Debug.Log("OnBuyClick + item" + this.item.Id + " type: " + this.item.Type);
            if (item.Type.Equals(ItemType.MarketItem))
            {
                Debug.Log("item " + item.Id + "is MarketItem");

                // unlock item purchase
                StoreInventory.BuyItem(item.Id.ToString());
            }
            else
            {
                if (!ThisObvador.Instance.LoggedInUser.UserData.Character.UnlockedItems.Contains(item.Id))
                {
                    Debug.Log("item locked");
                    ObvadorPopUpMessage.Show("Item Locked");
                    return;
                }

                // On success it reports an event named "BUY_WITH_GOLD_" plus the Id, with the
                // price as its value; for Id SlowClock and Price 200 that is
                // BUY_WITH_GOLD_SlowClock with "200". It then fires "VirtPurchase_" plus the Id
                // and plays the victory sound.
                if (ThisObvador.Instance.LoggedInUser.UserData.Character.Resources.IsGotEnoughResource(item.Price))
                {
                    GameManager.Instance.Store.PurchaseItem(item.Id);

                    string eventId = "BUY_WITH_GOLD_" + item.Id;
                    string price = item.Price.ToString();
                    ThisObvador.Instance.ReportEvent(eventId, price);
                    ThisObvador.Instance.TriggerEvent("VirtPurchase_" + item.Id);
                    AudioManager.PlayEffect(HardcodedStrings.VictorySound);
                }
                else
                {
                    ObvadorPopUpMessage.Show("You don't have enough gold...", LinkToStore.MoveToCoinTab, "Get Gold");
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("BaseListItemView: " + e.Message);
        }

        // Reached after a market buy, a gold purchase, the not-enough-gold popup or a caught
        // exception, but not after the return for a locked item.
        UpdateUI();

        // notify items changed in shop 
        ThisObvador.Instance.EquippedItemsChangedListener.NotifyListeners();
    }
    
    /// <summary>
    /// Create items by amount.
    /// </summary>
    /// <param name="text">Text.</param>
    /// <param name="gObj">G object.</param>
    private void CreateUIText(string text, GameObject gObj)
    {
        // The clone gets no parent here, so it is placed at the scene root.
        var tempText = Instantiate(gObj);
        tempText.name = text;
        tempText.GetComponent<Text>().text = text;
    }

    
}
