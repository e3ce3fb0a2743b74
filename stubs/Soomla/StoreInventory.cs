// Stand-in for the Soomla Store SDK: buying asks the market, which leaves every purchase unpaid unless a test has switched it to paid.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public static class StoreInventory
    {
        private static int purchaseCount;

        /// <summary>
        /// Whether the market takes the payment. False unless a test sets it; nothing that starts the game does.
        /// </summary>
        public static bool PurchasesPaid { get; set; }

        /// <summary>Asks the market to buy the item (the game buys only market items through the store).</summary>
        public static void BuyItem(string itemId)
        {
            var item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
            var marketItem = ((PurchaseWithMarket)item.PurchaseType).MarketItem;
            if (!PurchasesPaid)
            {
                Debug.Log("Store: purchase of " + itemId + " (" + marketItem.Price + ") was asked and not paid; nothing bought");
                return;
            }

            purchaseCount++;
            Debug.Log("Store: purchase of " + itemId + " (" + marketItem.Price + ") paid");
            StoreEvents.OnMarketPurchase(item, string.Empty, new Dictionary<string, string>
            {
                { "orderId", "stand-in-order-" + purchaseCount },
                { "purchaseToken", "stand-in-purchase-token-" + purchaseCount },
            });
        }
    }
}
