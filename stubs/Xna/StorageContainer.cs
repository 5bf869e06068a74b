// Stands in for XNA 3.1's Microsoft.Xna.Framework.Storage.StorageContainer, which MonoGame lacks;
// only its TitleLocation, the folder the game is installed in.
using System;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        /// <summary>
        /// The folder the program runs from.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }
    }
}
