/*
 * Runs scripted events for one level from the player's horizontal position: each threshold fires
 * once, latched by its own flag, and raises the game's save point, while the first also starts
 * both enemy guns shooting. LoadLevel aims those guns before Update can fire them.
 */
using Microsoft.Xna.Framework;
using Utility;
namespace PriraRia
{
    class LevelEight : LevelEvents
    {
        bool playerStuckCheck = false;

        /// <summary>
        /// Each flag turns true the first time its threshold is crossed, so the block it guards
        /// runs once per instance.
        /// </summary>
        bool distanceTrigger1 = false;
        bool distanceTrigger2 = false;

        public LevelEight(Level level) : base(level)
        {

        }

        public override void Update(GameTime gameTime)
        {
            switch (level.Player.Position.X > 1410 && distanceTrigger1 == false)
            {
                case true:
                    distanceTrigger1 = true;

                    // Only raises the save point, so a higher value already stored is kept.
                    if (level.game.savePoint < 1)
                    {
                        level.game.savePoint = 1;
                    }


                    level.enemyGuns[0].Fire(1);
                    level.enemyGuns[1].Fire(1);

                    // After the immediate volley, this timer's callback fires both guns again; the
                    // 2.2 is passed straight to the timer system.
                    level.game.timers.Create(2.2f, true, (timer) =>
                    {
                        level.enemyGuns[0].Fire(1);
                        level.enemyGuns[1].Fire(1);
                    });


                    break;
            }

            switch (level.Player.Position.X > 3000 && distanceTrigger2 == false)
            {
                case true:

                    distanceTrigger2 = true;

                    if (level.game.savePoint < 2)
                    {
                        level.game.savePoint = 2;
                    }

                    break;
            }
        }

        public override void LoadLevel()
        {
            level.enemyGuns[0].rotation = -0.9424778f;
            level.enemyGuns[1].rotation = -0.9424778f;

            if(level.game.firstTimePlayingLevel)
            {
                level.game.firstTimePlayingLevel = false;

                level.game.timers.Create(0.8f, false, (timer) =>
                {
                    
                });
            }
        }
    }
}
