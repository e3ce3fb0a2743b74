/*
 * Lasting singleton that links the Soomla store to the game. When registered, it subscribes to
 * store events and then initializes SoomlaStore with a catalog built lazily from MarketItem
 * entries. Price refresh results are cached in CoinPacks and pushed to coin pack views in the
 * scene. A market purchase credits gold to the logged-in character, reports the purchase, triggers
 * an event, plays a sound and shows a popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValdaRix.Singletons;
using ValdaRix.Extensions;
using Soomla.Store;

public class StoreManager : CodeGeneratedSingleton
{
    /// <summary>
    /// Maps product id to the market price text. Each refresh overwrites entries but never removes
    /// them.
    /// </summary>
    public Dictionary<string, string> CoinPacks = new Dictionary<string, string>();

    protected StoreAssets _assets;

    public static StoreManager Instance { get { return UnitySingleton.GetSynchronousCodeGeneratedInstance<StoreManager>(); } }

    protected override bool DontDestroySingleton
    { get { return true; } }

    public StoreAssets Assets
    {
        get
        {
            if (_assets == null)
            {
                // Built once on first access, so later catalog changes are not reflected.
                _assets = new StoreAssets(ObvadorVirtualStore.Items.Values.Where(x => x.Type == ItemType.MarketItem).ToArray());
            }
            return _assets;
        }
    }

    protected override void InitAfterRegisteringAsSingleInstance()
    {
        base.InitAfterRegisteringAsSingleInstance();
        // Handlers are subscribed before Initialize so events raised from then on reach them.
        RegisterEvents();
        SoomlaStore.Initialize(Assets);

        Debug.Log("SoomlaStore.Initialize");
    }

    protected void RegisterEvents()
    {
        StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
        StoreEvents.OnMarketItemsRefreshFailed += onMarketItemsRefreshFailed;
        StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
        StoreEvents.OnMarketItemsRefreshStarted += onMarketItemsRefreshStarted;
        StoreEvents.OnMarketPurchase += OnMarketPurchase;
    }

    private void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        // The extra dictionary is ignored; only the item and payload are passed on.
        onItemPurchased(pvi, payload);
        return;
    }

    void onMarketItemsRefreshStarted()
    {
        Debug.LogError("onMarketItemsRefreshStarted");
    }

    void onMarketItemsRefreshFailed(string error)
    {
        Debug.LogError("onMarketItemsRefreshFailed: " + error);
    }

    void onUnexpectedErrorInStore(string error)
    {
        Debug.LogError("onUnexpectedErrorInStore: " + error);
    }

    private void OnMarketItemsRefreshFinished(List<MarketItem> updatedMarketItems)
    {
        Debug.Log("OnMarketItemsRefreshFinished . updatedMarketItems: " + updatedMarketItems.Count);

        foreach (MarketItem marketItem in updatedMarketItems)
        {
            Debug.Log(string.Format("{0} , {1} , {2} ", marketItem.ProductId, marketItem.MarketCurrencyCode, marketItem.MarketPriceAndCurrency));
            CoinPacks[marketItem.ProductId] = marketItem.MarketPriceAndCurrency;
        }

        // Only views present in the loaded scenes at refresh time are updated.
        var coinPackViews = FindObjectsOfType<CoinPackListItemView>();
        Debug.Log(coinPackViews.Count());
        foreach (var coinPack in coinPackViews)
        {
            // A view whose pack the refresh did not return keeps its label.
            var refreshed = updatedMarketItems.SingleOrDefault(i => i.ProductId == coinPack.Sku.ToString());
            if (refreshed != null) coinPack.UpdateGoldLabelText(refreshed.MarketPriceAndCurrency);
            Debug.Log(coinPack.Sku.ToString());
        }
    }

    public void onItemPurchased(PurchasableVirtualItem pvi,string payload)
    {
        Debug.Log(("StoreManager onItemPurchased " + pvi.ItemId));
        UserBoughtAnItem(pvi);
    }

    private void UserBoughtAnItem(PurchasableVirtualItem pvi)
    {      
        // Throws if the purchased id is not in the catalog, before any gold is added.
        ObvadorVirtualStoreItem item = ObvadorVirtualStore.Items[pvi.ItemId];
        CharacterModel character = ThisObvador.Instance.LoggedInUser.UserData.Character;

        // Gold rises by the catalog item's amount, not by anything in the store event.
        character.Resources.Gold += item.amount;
        // GetItem throws if the purchased id has no pack, which stops the report, event and popup
        // below.
        Assets.GetItem(item.Id.ToString()).PurchaseType.GetPriceString();

        ThisObvador.Instance.ReportPurchase(pvi);
        ThisObvador.Instance.TriggerEvent("Purchase_" + pvi.ItemId);

        AudioManager.PlayEffect(HardcodedStrings.VictorySound);
        ObvadorPopUpMessage.Show(String.Format("Thank you! sccessfully bought a {0}",pvi.Name));
    }

    private void OnSoomlaStoreInitialized()
    {
    }

    private void GiveStarterItems()
    {
    }
}
