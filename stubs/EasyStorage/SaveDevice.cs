// Stands in for EasyStorage's SaveDevice, the base of the storage-backed save devices; only the
// member its subclass SharedSaveDevice (src/EasyStorage) overrides.
using System;

namespace EasyStorage
{
    /// <summary>
    /// A save device that saves to a storage device the player chooses.
    /// </summary>
    public abstract class SaveDevice
    {
        /// <summary>
        /// Asks the platform for the storage device and calls back when it is chosen.
        /// </summary>
        protected abstract void GetStorageDevice(AsyncCallback callback);
    }
}
