/*
 * Holds the data for one shop row and turns its price into display text. Market items ask the
 * Soomla store assets for the price of their market purchase, and every other type shows the
 * integer Price field.
 */
using Soomla.Store;
using ValdaRix.Extensions;
using System;

public class BaseListItemData
{
    public VirtualItemId Id;
    public string Name; 
    public ItemType Type;
    public bool IsLocked;
    public bool IsVisible;
    public int Price;

    public BaseListItemData()
    {
        
    }
    public string GetPriceString()
    {

        if (Type == ItemType.MarketItem)
        {
            VirtualCurrencyPack item;
            // The Id must name a VirtualCurrencyPack in the store assets, or GetItem throws.
            item = StoreManager.Instance.Assets.GetItem(this.Id.ToString());
            // A pack that is not bought through the market gives null here, and the method then
            // returns an empty string.
            var purchaseType = item.PurchaseType as PurchaseWithMarket;
            if (purchaseType != null)
            {


                UnityEngine.Debug.LogWarning("itemId: " + item.ItemId);
                UnityEngine.Debug.LogWarning("purchaseType.MarketItem.MarketCurrencyCode: " + purchaseType.MarketItem.MarketCurrencyCode);
                UnityEngine.Debug.LogWarning("purchaseType.GetPriceString(): " + purchaseType.GetPriceString());
                return purchaseType.GetPriceString();

            }
            else
            {
                UnityEngine.Debug.Log("item.PurchaseType as PurchaseWithMarket == null");
                return String.Empty;
            }
        }
        else
        {
            // For example, a Price of 150 gives "150", with no currency sign.
            return this.Price.ToString();
        }

    }
}
