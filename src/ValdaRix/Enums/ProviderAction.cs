/*
 * The actions a provider can take: login, add and remove.
 */
namespace ValdaRix.Enums
{
    public enum ProviderAction
    {
        Login,
        Add,
        Remove
    }
}
