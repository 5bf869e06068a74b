using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Utility;


namespace PriraRia
{
    class LevelZero : LevelEvents
    {

        /// <summary>
        /// Create level events for the current level.
        /// </summary>
        /// <param name="level">game's current level</param>
        public LevelZero(Level level) : base(level) { }


        /// <summary>
        /// Update level events of the current level.
        /// </summary>
        /// <param name="gameTime">current game time</param>
        public override void Update(GameTime gameTime)
        {
        }

        public override void LoadLevel()
        {
        }
    }
}
