using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.Native
{

    /// <summary>
    /// Cloud-save client whose every call throws NotImplementedException carrying the message given
    /// at construction, so saves are never loaded or stored.
    /// </summary>
    internal class UnsupportedAppStateClient : AppStateClient
    {

        private readonly string mMessage;

        internal UnsupportedAppStateClient(string message)
        {
            mMessage = Misc.CheckNotNull(message);
        }

        /// <summary>Loads the specified app state file from the cloud.</summary>
        /// <remarks>
        /// State loaded will
        /// be notified via the callback.
        /// </remarks>
        /// <param name="slot">Slot name of state file to load.</param>
        /// <param name="listener">Callback object for state loading events.</param>
        public void LoadState(
            int slot,
            OnStateLoadedListener listener)
        {
            // The listener is never invoked; callers must catch the exception rather than wait for
            // a callback.
            throw new NotImplementedException(mMessage);
        }

        /// <summary>Updates the specified app state file in the cloud.</summary>
        /// <param name="slot">Slot name of state file to update.</param>
        /// <param name="data">
        /// New data for the state file to update. |data| must
        /// be 128k or less. Any files larger than this size will
        /// be rejected by the API server and may cause the failure
        /// of future requests.
        /// </param>
        /// <param name="listener">Callback object for events.</param>
        public void UpdateState(
            int slot,
            byte[] data,
            OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }
    }
}
