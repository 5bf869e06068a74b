using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace PriraRia
{
	// save data game structure
	public struct SaveGameData 
	{
    	public int farthestLevel;
  		public int levelIndex;

  		// options config
		public bool hardMode;
		public bool normalMouseMode;
		public bool showLevelTime;
		public bool hardModeEnabled;
		
	} // save data game structure end
}
