// Stand-in for the Soomla Store SDK: takes the store assets and reports the market's prices of the packs, taken from those assets.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.SetStoreAssets(storeAssets);
            Debug.Log("Store: initialized with " + StoreInfo.PurchasableItems.Count + " items for sale");
        }

        /// <summary>The stand-in market holds no earlier purchases to restore.</summary>
        public static void RefreshInventory()
        {
            Debug.Log("Store: inventory refreshed, no earlier purchases to restore");
        }

        public static void RefreshMarketItemsDetails()
        {
            StoreEvents.OnMarketItemsRefreshStarted();
            var marketItems = new List<MarketItem>();
            foreach (PurchasableVirtualItem item in StoreInfo.PurchasableItems)
            {
                var purchase = item.PurchaseType as PurchaseWithMarket;
                if (purchase != null)
                {
                    purchase.MarketItem.MarketCurrencyCode = "USD";
                    purchase.MarketItem.MarketPriceAndCurrency = "$" + purchase.MarketItem.Price.ToString("0.00", CultureInfo.InvariantCulture);
                    marketItems.Add(purchase.MarketItem);
                }
            }

            StoreEvents.OnMarketItemsRefreshFinished(marketItems);
        }
    }
}
