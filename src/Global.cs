/*
 * Static save device and game data shared for saving and loading.
 */
using EasyStorage;

namespace PriraRia
{
    public class Global
    {
		public static ISaveDevice SaveDevice;
        public static SaveGameData saveData;
		public static SaveGameData loadData;
	}
}
