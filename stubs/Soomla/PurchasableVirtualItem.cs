// Stand-in for the Soomla Store SDK: an item that is bought, and how it is paid for.
namespace Soomla.Store
{
    public abstract class PurchasableVirtualItem : VirtualItem
    {
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            this.PurchaseType = purchaseType;
        }

        public PurchaseType PurchaseType { get; private set; }
    }
}
