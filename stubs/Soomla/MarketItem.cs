// Stand-in for the Soomla Store SDK: a product of the app market with its price; the market's own price text comes with a refresh.
namespace Soomla.Store
{
    public class MarketItem
    {
        public MarketItem(string productId, double price)
        {
            this.ProductId = productId;
            this.Price = price;
        }

        public string ProductId { get; private set; }
        public double Price { get; private set; }

        /// <summary>The price as the market shows it, e.g. "$1.99"; empty until RefreshMarketItemsDetails.</summary>
        public string MarketPriceAndCurrency { get; internal set; }

        public string MarketCurrencyCode { get; internal set; }
    }
}
