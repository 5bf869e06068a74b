#region Using Statements
using System;
using Microsoft.Xna.Framework.GamerServices;

#endregion

namespace EasyStorage
{
    /// <summary>
    /// Uses the shared storage for saving games.
    /// </summary>
    public sealed class SharedSaveDevice : SaveDevice
    {
        /// <summary>
        /// Displays the storage selector.
        /// </summary>
        protected override void GetStorageDevice(AsyncCallback callback)
        {
            Guide.BeginShowStorageDeviceSelector(callback, null);
        }
    }
}
