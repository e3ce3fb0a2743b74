// Stand-in for the Google Play Games plugin: the cloud-save client that the vendored UnsupportedAppStateClient implements.
namespace GooglePlayGames.BasicApi
{
    public interface AppStateClient
    {
        void LoadState(int slot, OnStateLoadedListener listener);
        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
    }
}
