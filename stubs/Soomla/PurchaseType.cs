// Stand-in for the Soomla Store SDK: how an item is paid for.
namespace Soomla.Store
{
    public abstract class PurchaseType
    {
    }
}
