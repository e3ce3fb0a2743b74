// Stand-in for the Soomla Store SDK: anything the store knows, by item id.
namespace Soomla.Store
{
    public abstract class VirtualItem
    {
        protected VirtualItem(string name, string description, string itemId)
        {
            this.Name = name;
            this.ItemId = itemId;
        }

        public string Name { get; private set; }
        public string ItemId { get; private set; }
    }
}
