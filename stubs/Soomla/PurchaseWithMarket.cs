// Stand-in for the Soomla Store SDK: paid with real money through the device's app market.
namespace Soomla.Store
{
    public class PurchaseWithMarket : PurchaseType
    {
        public PurchaseWithMarket(string productId, double price)
        {
            this.MarketItem = new MarketItem(productId, price);
        }

        public MarketItem MarketItem { get; private set; }
    }
}
