/*
 * Scripts the level: on the first update it starts one gun firing every second, and as the
 * player's X reaches 1536, 3008, 4032 and 6464 it raises the game's save point to 1, 2, 3 and 4.
 * Each step is guarded by its own flag so it happens once per instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
    class LevelTwelve : LevelEvents
    {
        private bool playerStuckCheck;
        private bool distanceTrigger1;
        private bool distanceTrigger2;
        private bool distanceTrigger3;
        private bool distanceTrigger4;
        private bool distanceTrigger5;

        private Utility.Timer firstWave;

        public LevelTwelve(Level level) : base(level)
        {
        }

        public override void Update(GameTime gameTime)
        {

            // X above 0 holds on almost any first update, so the volley starts right away: one
            // immediate Fire(2), then a repeating one-second timer repeats it.
            if (level.Player.Position.X > 0 && !distanceTrigger1)
            {
                distanceTrigger1 = true;
                level.enemyGuns[0].Fire(2);
                firstWave = level.game.timers.Create(1, true, _ => level.enemyGuns[0].Fire(2));
            }

            if (level.Player.Position.X >= 1536 && !distanceTrigger2)
            {
                distanceTrigger2 = true;
                // Only raises savePoint, never lowers it, so a respawn from a later checkpoint
                // keeps that checkpoint.
                if (level.game.savePoint < 1)
                {
                    level.game.savePoint = 1;
                }
            }

            if (level.Player.Position.X >= 3008 && !distanceTrigger3)
            {
                distanceTrigger3 = true;
                if (level.game.savePoint < 2)
                {
                    level.game.savePoint = 2;
                }
            }


            if (level.Player.Position.X >= 4032 && !distanceTrigger4)
            {
                distanceTrigger4 = true;
                if (level.game.savePoint < 3)
                {
                    level.game.savePoint = 3;
                }
            }


            if (level.Player.Position.X >= 6464 && !distanceTrigger5)
            {
                distanceTrigger5 = true;
                if (level.game.savePoint < 4)
                {
                    level.game.savePoint = 4;
                }
            }
        }

        public override void LoadLevel()
        {
            // Turns the first enemy gun a quarter-turn, pi/2 radians, before it starts firing.
            level.enemyGuns[0].rotation = MathHelper.Pi/2;

            if (level.game.firstTimePlayingLevel)
            {
                level.game.firstTimePlayingLevel = false;
                level.game.timers.Create(0.8f, false, _ => { });
            }
        }
    }
}
