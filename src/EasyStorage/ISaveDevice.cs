using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace EasyStorage
{
    /// <summary>
    /// The possible responses of a save device event.
    /// </summary>
    public enum SaveDeviceEventResponse
    {
        /// <summary>
        /// An action that ensures no additional event will be needed after a save device
        /// event occurs. That is, no NoDevice or DeviceSelected event will follow as a
        /// response.
        /// </summary>
        Nothing,

        /// <summary>
        /// An action that will initiate a request for the player to choose a save device.
        /// If successful, this will initially raise a DeviceSelected event.
        /// </summary>
        Prompt,
        
        /// <summary>
        /// An action that will attempt to force the selection of a save device. If the
        /// user cancels or disconnects, the user will be prompted to choose a save device.
        /// If successful, this will initially raise a DeviceSelected event.
        /// </summary>
        Force
    }

    /// <summary>
    /// Contains information about a save device prompt event.
    /// </summary>
    public sealed class SaveDevicePromptEventArgs : EventArgs
    {
        /// <summary>
        /// Gets whether or not the native device selection UI should be shown after
        /// the save device prompt has already been canceled or disconnected.
        /// </summary>
        public bool ShowDeviceSelector { get; internal set; }
    }

    /// <summary>
    /// The provided delegate by which to delegate save or load actions.
    /// </summary>
    /// <param name="stream">The stream to save to or load from.</param>
    public delegate void FileAction(Stream stream);

    /// <summary>
    /// The main interface for an abstraction of a save device.
    /// </summary>
    public interface ISaveDevice
    {
        /// <summary>
        /// The saving method.
        /// </summary>
        /// <param name="containerName">The container to save to.</param>
        /// <param name="fileName">The name of the file to save to.</param>
        /// <param name="saveAction">The FileAction to perform.</param>
        bool Save(string containerName, string fileName,
            FileAction saveAction);

        /// <summary>
        /// The loading method.
        /// </summary>
        /// <param name="containerName">The container to load from.</param>
        /// <param name="fileName">The name of the file to load from.</param>
        /// <param name="loadAction">The FileAction to perform.</param>
        bool Load(string containerName, string fileName,
            FileAction loadAction);

        /// <summary>
        /// The existence checking method.
        /// </summary>
        /// <param name="containerName">The container to check.</param>
        /// <param name="fileName">The name of the file to check.</param>
        bool FileExists(string containerName, string fileName);

        /// <summary>
        /// The file name retrieval method. Only returns files in the base directory.
        /// </summary>
        /// <param name="containerName">The container to check.</param>
        /// <returns>The file names in this container's base directory.</returns>
        string[] GetFiles(string containerName);

        /// <summary>
        /// The file name retrieval method. Only returns files in the specified directory.
        /// </summary>
        /// <param name="containerName">The container to check.</param>
        /// <param name="directory">The directory to check.</param>
        /// <returns>The file names in this container's specified directory.</returns>
        string[] GetFiles(string containerName, string directory);

        /// <summary>
        /// The file name retrieval method. Only returns files in the specified directory
        /// that match the pattern.
        /// </summary>
        /// <param name="containerName">The container to check.</param>
        /// <param name="directory">The directory to check.</param>
        /// <param name="pattern">The pattern to compare to.</param>
        /// <returns>
        /// The file names in the specified directory that match the pattern.
        /// </returns>
        string[] GetFiles(string containerName, string directory,
            string pattern);

        /// <summary>
        /// The deleting method.
        /// </summary>
        /// <param name="containerName">The container to delete from.</param>
        /// <param name="fileName">The name of the file to delete.</param>
        bool Delete(string containerName, string fileName);
    }
}
