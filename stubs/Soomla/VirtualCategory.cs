// Stand-in for the Soomla Store SDK: a category of goods; the game declares none.
namespace Soomla.Store
{
    public class VirtualCategory
    {
    }
}
