// Stands in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.Guide, which MonoGame lacks;
// only its storage-device chooser, an Xbox service this machine has not.
using System;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// Lets the player choose a storage device and calls back when done. The machine has one
        /// storage, so the choice is made at once.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            TaskCompletionSource<object> chosen = new TaskCompletionSource<object>(state);
            chosen.SetResult(null);
            callback?.Invoke(chosen.Task);
            return chosen.Task;
        }
    }
}
