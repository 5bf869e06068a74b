#region Using Statements
using System.IO;
using System;

#endregion

namespace EasyStorage
{
    /// <summary>
    /// Uses the player's Saved Games folder to save files.
    /// </summary>
    public class PCSaveDevice : ISaveDevice
    {
        /// <summary>
        /// Use this to get/set where the PC saves/loads.
        /// </summary>
        public string RootDirectory { get; set; }

        public PCSaveDevice(string gameName)
        {
            RootDirectory = Path.Combine(
                Path.Combine(
                Environment.GetEnvironmentVariable("USERPROFILE"),
                "Saved Games"), gameName);
        }

        #region ISaveDevice Members

        #region Save
        /// <summary>
        /// Saves a file to PC Saved Games directory
        /// </summary>
        /// <param name="containerName">The 'folder' name</param>
        /// <param name="fileName">The full filename (if multiple saves, make
        /// sure this is different each time)</param>
        /// <param name="saveAction">What should be saved</param>
        public bool Save(string containerName, string fileName,
            FileAction saveAction)
        {
            if (!Directory.Exists(RootDirectory))
            {
                Directory.CreateDirectory(RootDirectory);
            }
            string filePath = Path.Combine(RootDirectory, fileName);
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Create,
                    FileAccess.Write))
                {
                    saveAction(fs);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Load
        /// <summary>
        /// Load the specified file using the specified file reader
        /// </summary>
        /// <param name="containerName">The 'folder' name</param>
        ///<param name="fileName">The full filename (if multiple saves, make
        /// sure this is different each time)</param>
        /// <param name="loadAction">What should be loaded</param>
        /// <returns>True if load successful</returns>
        public bool Load(string containerName,
            string fileName, FileAction loadAction)
        {
            if (!Directory.Exists(RootDirectory))
            {
                Directory.CreateDirectory(RootDirectory);
            }
            string filePath = Path.Combine(RootDirectory, fileName);
            try
            {
                using (FileStream fs = new FileStream(
                    filePath, FileMode.Open, FileAccess.Read))
                {
                    loadAction(fs);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes a file
        /// </summary>
        /// <param name="containerName">The 'folder' name</param>
        /// <param name="fileName">The full filename (if multiple saves, make
        /// sure this is different each time)</param>
        /// <returns>True if file is no longer there</returns>
        public bool Delete(string containerName, string fileName)
        {
            if(!Directory.Exists(RootDirectory))
            {
                Directory.CreateDirectory(RootDirectory);
            }
            string filePath = Path.Combine(RootDirectory, fileName);
            if(File.Exists(filePath))
            {
                File.Delete(filePath);
                return !File.Exists(filePath);
            }
            return true;
        }
        #endregion

        #region File Exists
        /// <summary>
        /// Test to see if the file exists
        /// </summary>
        /// <param name="containerName">The 'folder' name</param>
        ///<param name="fileName">The full filename (if multiple saves, make
        /// sure this is different each time)</param>
        /// <returns>True if file exists</returns>
        public bool FileExists(string containerName, string fileName)
        {
            if (!Directory.Exists(RootDirectory))
            {
                Directory.CreateDirectory(RootDirectory);
            }
            return File.Exists(Path.Combine(RootDirectory, fileName));
        }
        #endregion

        #region Get files
        /// <summary>
        /// Gets all the filenames in the specified directory
        /// </summary>
        /// <param name="containerName">The 'folder' name</param>
        /// <returns>An array of file paths</returns>
        public string[] GetFiles(string containerName)
        {
            return GetFiles(containerName, null, null);
        }

        /// <summary>
        /// Gets all the filenames in the specified directory
        /// </summary>
        /// <param name="containerName">The 'folder' name</param>
        /// <param name="directory">The directory within the container to
        /// search</param>
        /// <returns>An array of file paths</returns>
        public string[] GetFiles(string containerName, string directory)
        {
            return GetFiles(containerName, directory, null);
        }

        /// <summary>
        /// Gets all the filenames in the specified directory
        /// </summary>
        /// <param name="containerName">The 'folder' name</param>
        /// <param name="directory">The directory within the container to
        /// search</param>
        /// <param name="pattern">A pattern to match</param>
        /// <returns>An array of file paths</returns>
        public string[] GetFiles(string containerName, 
            string directory, string pattern)
        {
            if (!Directory.Exists(RootDirectory))
            {
                Directory.CreateDirectory(RootDirectory);
            }
            string path = RootDirectory;
            if(!string.IsNullOrEmpty(directory))
            {
                path = Path.Combine(path, directory);
            }
            string[] files = string.IsNullOrEmpty(pattern)
                ? Directory.GetFiles(path)
                : Directory.GetFiles(path, pattern);
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = files[i].Substring(RootDirectory.Length + 1);
            }
            return files;
        }
        #endregion

        #endregion

    }
}
