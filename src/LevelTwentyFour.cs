/*
 * Raises the level's save point as the player passes two X positions, 5248 and 6208 pixels. Each
 * trigger fires once and only ever raises savePoint, so reaching an earlier trigger later never
 * lowers it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PriraRia
{
    class LevelTwentyFour : LevelEvents
    {
        bool distanceTrigger2;
        bool distanceTrigger3;
        bool distanceTrigger4;
        bool distanceTrigger5;
        public LevelTwentyFour(Level level) : base(level)
        {
        }

        public override void Update(GameTime gameTime)
        {
            //window trigger
            if (level.Player.Position.X >= 5120 + 128 && !distanceTrigger2)
            {
                distanceTrigger2 = true;
                // Only raises the value, so a save point already at 1 or higher is kept.
                if (level.game.savePoint < 1)
                {
                    level.game.savePoint = 1;
                }
            }
            //water trigger

            if (level.Player.Position.X >= 6208)
            {
                if (!distanceTrigger3)
                {
                    distanceTrigger3 = true;
                    if (level.game.savePoint < 2)
                    {
                        level.game.savePoint = 2;
                    }
                }
            }
        }

        public override void LoadLevel()
        {
        }
    }
}
