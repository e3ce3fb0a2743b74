/*
 * Shows one coin pack and starts its purchase. On Start it asks Soomla to refresh inventory and
 * market details, once for all rows, and then fills name, gold amount and price from
 * ObvadorVirtualStore.Items and the store manager's CoinPacks price map. It hides its own game
 * object when the pack is not visible.
 */
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using ValdaRix.Extensions;

public class CoinPackListItemView : MonoBehaviour
{
    public VirtualItemId Sku;
    public Text NameLabel;
    public Text BuyLabel;
    public Text GoldAmount;
    public Button BuyButton;
    private ObvadorVirtualStoreItem data;

    /// <summary>
    /// Static, so it is shared by every row, and only the first row to start makes the two refresh
    /// calls.
    /// </summary>
    private static bool AlreadyAsked = false;
    

    private void Start()
    {
        AskForUpdate();
        RefreshItem();

    }

    public void RefreshItem()
    {
        data = ObvadorVirtualStore.Items[this.Sku.ToString()];
        Debug.Log(this.Sku.ToString());
        if (data.IsVisible)
        {

            string str = string.Empty;
            GameManager.Instance.StoreManager.CoinPacks.TryGetValue(data.Id.ToString(), out str);
            this.BuyLabel.text = str;
            this.NameLabel.text = data.Name;
            this.GoldAmount.text = data.amount.ToString();
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }



    private static void AskForUpdate()
    {

        if (!AlreadyAsked)
        {
            AlreadyAsked = true;
            SoomlaStore.RefreshInventory();
            SoomlaStore.RefreshMarketItemsDetails();
        }
    }

    public void OnBuyClick()
    {
        StoreManager storeManager = StoreManager.Instance;
        StoreInventory.BuyItem(this.Sku.ToString());
        Debug.LogWarning("Buying item!");
    }

    /// <summary>
    /// Overwrites the price text that RefreshItem set with whatever string the caller passes.
    /// </summary>
    public void UpdateGoldLabelText(string marketPriceAndCurrency)
    {
        this.BuyLabel.text = marketPriceAndCurrency;
    }
    

}
