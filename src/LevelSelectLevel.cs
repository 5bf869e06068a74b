/*
 * Update and LoadLevel are both empty, so this level adds no triggers, timers or save points.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
    class LevelSelectLevel : LevelEvents
    {
        public LevelSelectLevel(Level level) : base(level)
        {
        }

        public override void Update(GameTime gameTime)
        {
        }

        public override void LoadLevel()
        {
        }
    }
}
