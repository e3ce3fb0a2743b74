// Stand-in for the Soomla Store SDK: paid with an amount of another store item (a currency).
namespace Soomla.Store
{
    public class PurchaseWithVirtualItem : PurchaseType
    {
        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            this.TargetItemId = targetItemId;
            this.Amount = amount;
        }

        public string TargetItemId { get; private set; }
        public int Amount { get; private set; }
    }
}
