// Stand-in for the Google Play Games plugin: the listener of cloud-save calls (the game never calls one back).
namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener
    {
    }
}
