/*
 * Catalog handed to the Soomla store. It holds one gold currency and no goods or categories. It
 * also holds one gold currency pack for each market item passed in, kept in the order given.
 */
using System;
using System.Collections.Generic;
using Soomla.Store;

public class StoreAssets : IStoreAssets 
{
    public const string GOLD_CURRENCY_ITEM_ID = "currency_gold";

    public static VirtualCurrency GOLD_CURRENCY = new VirtualCurrency("Gold", string.Empty, GOLD_CURRENCY_ITEM_ID);

    private VirtualCurrencyPack[] _currencyPacks;
    
    public StoreAssets(ICollection<BaseListItemData> items)
    {
        // The array is sized from the item count. Each pack is fetched by the item's Id as a
        // string, paired with the gold currency id.
        _currencyPacks = new VirtualCurrencyPack[items.Count];
        int i = 0;
        foreach (BaseListItemData item in items)
        {
            _currencyPacks[i] = ObvadorVirtualStore.GetVirtualCurrencyPack(item.Id.ToString(), GOLD_CURRENCY_ITEM_ID);
            i++;
        }
    }
    public int GetVersion()
    {
        return 1;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        return new[] { GOLD_CURRENCY };
    }

    public VirtualGood[] GetGoods()
    {
        return new VirtualGood[0];
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return _currencyPacks;
    }

    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[0];
    }

    /// <summary>
    /// Linear scan by item id, which matches the item Id string used when the packs were built.
    /// </summary>
    public VirtualCurrencyPack GetItem(string sku)
    {
        foreach (VirtualCurrencyPack pack in _currencyPacks)
        {
            if (pack.ItemId == sku)
            {
                return pack;
            }
        }
        // An unknown id throws rather than returning null.
        throw new Exception(String.Format("ID {0} Not set in StoreAssets.", sku));
     }
}
