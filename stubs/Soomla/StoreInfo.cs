// Stand-in for the Soomla Store SDK: the items of the store assets given to SoomlaStore.Initialize, by item id.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreInfo
    {
        private static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        internal static List<PurchasableVirtualItem> PurchasableItems = new List<PurchasableVirtualItem>();

        internal static void SetStoreAssets(IStoreAssets assets)
        {
            items.Clear();
            PurchasableItems = new List<PurchasableVirtualItem>();
            PurchasableItems.AddRange(assets.GetCurrencyPacks());
            PurchasableItems.AddRange(assets.GetGoods());
            foreach (VirtualItem item in assets.GetCurrencies())
            {
                items[item.ItemId] = item;
            }

            foreach (VirtualItem item in PurchasableItems)
            {
                items[item.ItemId] = item;
            }
        }

        /// <summary>
        /// An unknown id throws ArgumentException in this stub, while Soomla throws its
        /// VirtualItemNotFoundException.
        /// </summary>
        public static VirtualItem GetItemByItemId(string itemId)
        {
            VirtualItem item;
            if (!items.TryGetValue(itemId, out item))
            {
                throw new ArgumentException("Store: no virtual item with id " + itemId);
            }

            return item;
        }
    }
}
