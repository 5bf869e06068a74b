/*
 * Drives level events from the player's horizontal position. Each Update compares the player's X
 * with fixed thresholds, and one latch flag per threshold makes each event run only once. The
 * checks are independent and in ascending order, so a player who passes several thresholds in one
 * frame ends on the highest save point: moving from X 700 to 1600 sets savePoint to 1 and then 2.
 * Past X 4700, gun 1 fires three timed shots while gun 0 rotates and fires alternating gravity
 * types on a repeating timer. LoadLevel aims gun 0 before play.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Utility;

namespace PriraRia
{
    class LevelNine : LevelEvents
    {
        private bool first = true;

        private bool distanceTrigger1;
        private bool distanceTrigger2;
        private bool distanceTrigger3;
        private bool distanceTrigger4;
        private bool distanceTrigger5;

        private BaseObstacle platform1;
        private BaseObstacle platform2;

        private GunEnemy gun;
        private bool stopFiring;

        public LevelNine(Level level)
            : base(level)
        {

        }

        public override void Update(GameTime gameTime)
        {
            if (first)
            {
                first = false;
            }
            if (level.Player.Position.X > 770f && !distanceTrigger1)
            {
                distanceTrigger1 = true;
                level.game.savePoint = 1;
            }
            if (level.Player.Position.X > 1590f && !distanceTrigger2)
            {
                distanceTrigger2 = true;
                level.game.savePoint = 2;
            }
            if (level.Player.Position.X > 2097f && !distanceTrigger3)
            {
                distanceTrigger3 = true;
                level.game.savePoint = 3;
            }
            if (level.Player.Position.X > 4700f && !distanceTrigger4)
            {
                level.game.savePoint = 4;
                distanceTrigger4 = true;
            }
            // This shares the 4700 threshold with the check above, so savePoint becomes 4 in the
            // same frame the volley starts.
            if (level.Player.Position.X > 4700f && !distanceTrigger5)
            {
                distanceTrigger5 = true;
                int gravType = 2;
                float time = 0.5f;
                level.enemyGuns[1].Fire(1);
                level.enemyGuns[1].Detonate(0.4f);

                // Both nested timers capture time and change it. The first is created with 0.5 and
                // raises time to 1.0 before creating the second with 1.0. The second raises it to
                // 1.5 and passes that to Detonate.
                level.game.timers.Create(time, false, timeEnd2 =>
                {
                    level.enemyGuns[1].Fire(1);
                    time += 0.5f;
                    level.enemyGuns[1].Detonate(0.9f);
                    level.game.timers.Create(time, false, timeEnd3 =>
                    {
                        level.enemyGuns[1].Fire(1);
                        time += 0.5f;
                        level.enemyGuns[1].Detonate(time);
                    });
                });

                level.enemyGuns[0].Fire(gravType);
                level.enemyGuns[0].Rotate(106f, v => stopFiring = true);

                // Each tick first toggles gravType, so gun 0 fires 2, then 1, 2, 1 and so on.
                // stopFiring is set by the Rotate callback but checked only after the shot, so one
                // more shot fires on the tick after it is set.
                level.game.timers.Create(0.21f, true, timer =>
                {
                    switch (gravType)
                    {
                        case 1:
                            gravType = 2;
                            break;
                        case 2:
                            gravType = 1;
                            break;
                        default:
                            break;
                    }
                    level.enemyGuns[0].Fire(gravType);
                    if (stopFiring)
                    {
                        timer.Stop();
                    }
                }
                );
            }
        }

        public override void LoadLevel()
        {
            gun = level.enemyGuns[0];
            // Converts -50 degrees to radians, about -0.873.
            gun.rotation = -50.0f * (float)(Math.PI / 180.0f);

            if (level.game.firstTimePlayingLevel)
            {
                level.game.firstTimePlayingLevel = false;

                level.game.timers.Create(0.8f, false, a =>
                {
                });
            }
        }
    }
}
