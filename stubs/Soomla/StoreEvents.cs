// Stand-in for the Soomla Store SDK: the store's events, which the game subscribes to.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static Action<string> OnUnexpectedErrorInStore = delegate { };
        public static Action OnMarketItemsRefreshStarted = delegate { };
        public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
        public static Action<string> OnMarketItemsRefreshFailed = delegate { };

        /// <summary>A market purchase was paid: the item, the payload, and the market's purchase data ("orderId", "purchaseToken").</summary>
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
    }
}
