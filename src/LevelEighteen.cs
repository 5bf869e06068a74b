/*
 * Scripts level eighteen around one moving normal platform and one bullet bill gun. The first
 * Update collects the normal platforms; when resuming from save point 2 or 3 it shifts platform[0]
 * forward and starts the tail of its path. LoadLevel must run before Update to fill realGuns and
 * pt1Guns. Later frames use the player's position to start the platform's chained Move calls, to
 * start a barrage counted by fireCounter, and to raise checkpoints 1 to 3. platformMoving stops a
 * second path from starting on the same platform.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Utility;

namespace PriraRia
{
    class LevelEighteen : LevelEvents
    {
        /// <summary>
        /// Holds every obstacle typed "normalplatform". Only index 0 is ever moved, so the level
        /// needs at least one.
        /// </summary>
        public List<BaseObstacle> platform = new List<BaseObstacle>();

        List<GunEnemy> realGuns = new List<GunEnemy>();
        List<GunEnemy> pt1Guns = new List<GunEnemy>();
        List<GunEnemy> pt2Guns = new List<GunEnemy>();

        /// <summary>
        /// Starts at 2 and rises once per timer tick. The barrage stops at 7, which is after five
        /// repeat volleys following the first one, six volleys in all.
        /// </summary>
        int fireCounter = 2;

        /// <summary>
        /// Limits the platform setup in Update to the first frame.
        /// </summary>
        bool first = true;

        public LevelEighteen(Level level)
            : base(level)
        {

        }

        public override void Update(GameTime gameTime)
        {
            if(first)
            {
                foreach(BaseObstacle o in level.obstacles)
                {
                    if (o.type == "normalplatform")
                        platform.Add(o);
                }

                if(level.game.savePoint == 1)
                {
                    // Save point 1 only shifts the platform by (1280, -912), which is 80 and -57
                    // units of 16. No Move starts and platformMoving stays false.
                    platform[0].basePosition += new Vector2(1280, (-57f * 16));
                }

                if(level.game.savePoint == 2)
                {
                    // Shifts the platform by (3200, -96), then runs the last three legs of the
                    // full path, each started from the previous leg's completion callback.
                    platform[0].basePosition += new Vector2((16 * 200), -(16 * 6));
                    platform[0].Move(new Vector2(16 * 1.8125f, 0), 20, gameTime, (BaseObstacle end5) =>
                    {
                        platform[0].Move(new Vector2(0, -(16 * 1.0625f)), 13.6f, gameTime, (BaseObstacle end7) =>
                        {
                            platform[0].Move(new Vector2(0, -(16 * .875f)), 9.8f, gameTime, (BaseObstacle end8) =>
                            {
                                return;
                            });
                        });
                    });
                    platformMoving = true;
                }

                if (level.game.savePoint == 3)
                {
                    // Shifts the platform by (4864, -96), then runs a short 3-pixel horizontal leg
                    // (16 * 0.1875) before the same final two legs.
                    platform[0].basePosition += new Vector2(304 * 16, -(16 * 6));
                    platform[0].Move(new Vector2(16 * 0.1875f, 0), 1.5f, gameTime, (BaseObstacle end5) =>
                    {
                        platform[0].Move(new Vector2(0, -(16 * 1.0625f)), 13.6f, gameTime, (BaseObstacle end7) =>
                        {
                            platform[0].Move(new Vector2(0, -(16 * .875f)), 9.8f, gameTime, (BaseObstacle end8) =>
                            {
                                return;
                            });
                        });
                    });
                    platformMoving = true;
                }

                first = false;
            }
            
            // Starts the full ride only on a fresh start (save point 0), once the player is past X
            // 448 (28 * 16) and Y equals 1790 exactly.
            if(level.Player.Position.X > 28 * 16 && level.Player.Position.Y == 1790 && !distanceTrigger1 && level.game.savePoint == 0 && !platformMoving)
            {
                platformMoving = true;

                // Seven legs, each started in the completion callback of the one before, so they
                // run strictly in order. The final callback does nothing.
                platform[0].Move(new Vector2(16 * 1.25f, 0), 8f, gameTime, (BaseObstacle end1) =>
                {
                    platform[0].Move(new Vector2(0, -(16 * 1.1875f)), 7.6f, gameTime, (BaseObstacle end2) =>
                    {
                        platform[0].Move(new Vector2(16 * 1.375f, 0), 12, gameTime, (BaseObstacle end3) =>
                        {
                            platform[0].Move(new Vector2(0, 16 * 1.0625f), 13.5f, gameTime, (BaseObstacle end4) =>
                            {
                                platform[0].Move(new Vector2(16 * 2.3125f, 0), 30f, gameTime, (BaseObstacle end5) =>
                                {
                                    platform[0].Move(new Vector2(0, -(16 * 1.0625f)), 13.6f, gameTime, (BaseObstacle end7) =>
                                    {
                                        platform[0].Move(new Vector2(0, -(16 * .875f)), 9.8f, gameTime, (BaseObstacle end8) => 
                                        {
                                            return;
                                        });
                                    });
                                });
                            });
                        });
                    });
                });

                // Fires one volley now. The repeating 0.5 timer then fires again on each tick and
                // counts ticks in fireCounter.
                pt1Guns[0].Fire(2);

                firstBarrage = level.game.timers.Create(0.5f, true, (Timer a) => 
                {
                    pt1Guns[0].Fire(2);

                    fireCounter++;
                });

                distanceTrigger1 = true;
            }

            // Checked every frame, so the timer stops on the first Update after its fifth tick.
            if(fireCounter == 7 && !distanceTrigger2)
            {
                firstBarrage.Stop();

                distanceTrigger2 = true;
            }

            // Checkpoint 1 needs the player at Y 864 (54 * 16) while the platform's Y is below 888
            // (55.5 * 16).
            if(level.Player.Position.Y == 54f * 16 && platform[0].basePosition.Y < (55.5f * 16) && !distanceTrigger3)
            {
                distanceTrigger3 = true;
                
                if (level.game.savePoint < 1)
                    level.game.savePoint = 1;
            }

            // Runs the last five legs of the full path when nothing has started the platform yet,
            // for example after resuming from save point 1, where the platform was only shifted.
            if(level.Player.Position.Y == 54f * 16 && !distanceTrigger4 && !platformMoving)
            {
                platformMoving = true;

                distanceTrigger4 = true;

                platform[0].Move(new Vector2(16 * 1.375f, 0), 12, gameTime, (BaseObstacle end3) =>
                {
                    platform[0].Move(new Vector2(0, 16 * 1.0625f), 13.5f, gameTime, (BaseObstacle end4) =>
                    {
                        platform[0].Move(new Vector2(16 * 2.3125f, 0), 30f, gameTime, (BaseObstacle end5) =>
                        {
                            platform[0].Move(new Vector2(0, -(16 * 1.0625f)), 13.6f, gameTime, (BaseObstacle end7) =>
                            {
                                platform[0].Move(new Vector2(0, -(16 * .875f)), 9.8f, gameTime, (BaseObstacle end8) =>
                                {
                                    return;
                                });
                            });
                        });
                    });
                });
            }

            // Checkpoints only ever rise: each is set only when savePoint is lower, and only once
            // per flag.
            if(level.Player.Position.X > 268f * 16 && !distanceTrigger5)
            {
                if (level.game.savePoint < 2)
                    level.game.savePoint = 2;

                distanceTrigger5 = true;
            }

            if (level.Player.Position.X > 312 * 16 && !distanceTrigger6)
            {
                if (level.game.savePoint < 3)
                    level.game.savePoint = 3;

                distanceTrigger6 = true;
            }
        }

        private bool distanceTrigger1;
        private bool distanceTrigger2;
        private bool distanceTrigger3;
        private bool distanceTrigger4;
        private bool distanceTrigger5;
        private bool distanceTrigger6;

        private bool stopFiring;

        private Timer firstBarrage;
        private Timer secondBarrage;
        private Timer thirdBarrage;
        private Timer fourthBarrage;

        private bool platformMoving;

        public override void LoadLevel()
        {
            // Exact type match, so only guns whose runtime type is BulletBillGun are kept, in
            // level.enemyGuns order.
            foreach(GunEnemy g in level.enemyGuns)
            {
                if(g.GetType() == typeof(BulletBillGun))
                {
                    realGuns.Add(g);
                }
            }

            // Only the first BulletBillGun is used, aimed at angle 0. At least one must exist or
            // this indexing throws.
            pt1Guns.Add(realGuns[0]);

            pt1Guns[0].rotation = (float)(Math.PI * 0);

            // On a first play the flag is cleared and a one-shot 0.8 timer is created whose
            // callback is empty.
            if(level.game.firstTimePlayingLevel)
            {
                level.game.firstTimePlayingLevel = false;
                level.game.timers.Create(0.8f, false, (Timer a) =>
                {

                });
            }
        }
    }
}
