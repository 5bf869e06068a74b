using System;

using Microsoft.Xna.Framework;

namespace EasyStorage
{
    /// <summary>
    /// Arguments that define information about a task related to an operation
    /// between the storage device and the game.
    /// </summary>
    public sealed class SaveDeviceEventArgs : EventArgs
    {
        #region Property Region

        /// <summary>
        /// Response to the handled <see cref="SaveDeviceEvent"/>.
        /// </summary>
        public SaveDeviceEventResponse Response { get; set; }

        /// <summary>
        /// PlayerIndex of the player to prompt for an
        /// operation between the game and the storage device.
        /// </summary>
        public PlayerIndex? PlayerToPrompt { get; set; }
        #endregion
    }
}
