/*
 * Tracks the player's horizontal progress and raises the game's save point to 1, 2, 3 and 4 as X
 * passes 832, 2176, 3840 and 6272. Each trigger flag makes its check run once per instance, and
 * the less-than guards only ever raise savePoint, so passing an early marker after respawning at a
 * later one keeps the higher value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
    class LevelEleven : LevelEvents
    {
        bool distanceTrigger1 = false;
        bool distanceTrigger2 = false;
        bool distanceTrigger3 = false;
        bool distanceTrigger4 = false;

        private BaseObstacle platform1;
        private BaseObstacle platform2;

        private GunEnemy gun;

        private bool first = true;

        public LevelEleven(Level level) : base(level)
        {
        }

        public override void Update(GameTime gameTime)
        {
            if (first)
            {
                first = false;
            }

            // The checks are independent, so a player first seen at X 2200 trips triggers 1 and 2
            // in the same update and ends with savePoint 2.
            if (level.Player.Position.X > 832 && !distanceTrigger1)
            {
                distanceTrigger1 = true;

                if (level.game.savePoint < 1)
                {
                    level.game.savePoint = 1;
                }
            }

            if (level.Player.Position.X > 2176 && !distanceTrigger2)
            {
                distanceTrigger2 = true;
                if (level.game.savePoint < 2)
                {
                    level.game.savePoint = 2;
                }
            }

            if (level.Player.Position.X > 3840 && !distanceTrigger3)
            {
                distanceTrigger3 = true;
                if (level.game.savePoint < 3)
                {
                    level.game.savePoint = 3;
                }
            }

            if (level.Player.Position.X > 6272 && !distanceTrigger4)
            {
                distanceTrigger4 = true;
                if (level.game.savePoint < 4)
                {
                    level.game.savePoint = 4;
                }
            }
        }

        public override void LoadLevel()
        {
        }
    }
}
