/*
 * Drives level three's three guns by player X. Past 0 the lowest gun fires and repeats every 1.4;
 * past 1000 that timer stops and the middle gun repeats every 1.7. Past 2050 the high gun repeats
 * every 0.65 and every PlatformBullet fades out. LoadLevel must run before Update, because it
 * picks the guns. Each stage fires once behind its flag and raises savePoint without ever lowering
 * it.
 */
using Utility;

using Microsoft.Xna.Framework;

namespace PriraRia
{
    class LevelThree : LevelEvents
    {
        public LevelThree(Level level)
            : base(level)
        {

        }

        public override void Update(GameTime gameTime)
        {
            if (level.Player.Position.X > 0 && !distanceTrigger1)
            {
                distanceTrigger1 = true;

                lowestGun.Fire(3);

                firstWave = level.game.timers.Create(1.4f, true, (Timer a) =>
                {
                    lowestGun.Fire(3);
                });
            }

            if (level.Player.Position.X > 1000 && !distanceTrigger2)
            {
                distanceTrigger2 = true;
                // firstWave is always set by now: any X above 1000 is also above 0, so the first
                // stage runs earlier in this same call or on an earlier frame.
                firstWave.Stop();

                middleGun.Fire(3);

                secondWave = level.game.timers.Create(1.7f, true, (Timer a) =>
                {
                    middleGun.Fire(3);
                });

                if (level.game.savePoint < 1)
                    level.game.savePoint = 1;
            }

            if (level.Player.Position.X > 2050 && !distanceTrigger3)
            {
                distanceTrigger3 = true;
                secondWave.Stop();

                foreach (BaseObstacle o in level.obstacles)
                {
                    // Uses an exact type match, so objects whose runtime type is a subclass of
                    // PlatformBullet are not faded.
                    if (o.GetType() == typeof(PlatformBullet))
                        o.FadeOut(1f, null);
                }

                highGun.Fire(1);

                // Reuses the firstWave field to hold the high gun's timer.
                firstWave = level.game.timers.Create(0.65f, true, (Timer a) =>
                {
                    highGun.Fire(1);
                });

                if (level.game.savePoint < 2)
                    level.game.savePoint = 2;
            }
        }

        private bool playerStuckCheck;
        private bool gravItemPickedUp;
        private bool gravItemTrigger;
        private bool gravWellTrigger;
        private bool gravWellDestroyTrigger;
        private bool distanceTrigger1;
        private bool distanceTrigger2;
        private bool distanceTrigger3;
        private bool distanceTrigger4;

        private Timer firstWave;
        private Timer secondWave;

        GunEnemy lowestGun, middleGun, highGun;

        public override void LoadLevel()
        {
            // Gun order in level.enemyGuns is reversed here: index 2 is the lowest gun and index 0
            // the high gun.
            lowestGun = level.enemyGuns[2];
            middleGun = level.enemyGuns[1];
            highGun = level.enemyGuns[0];
        }
    }
}
