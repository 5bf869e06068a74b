/*
 * Scripts one level's gun barrages and save points from the player's X position. LoadLevel
 * collects the BulletBillGun enemies in list order and splits them into a lone first gun, three
 * platform guns and five guns for the last section, setting each group's rotation. Update starts
 * and stops repeating timers as the player crosses thresholds, resets the first two zones when the
 * player walks back, and raises savePoint. The timers are kept in fields so that a later threshold
 * can stop an earlier barrage.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Utility;
using DPSF;

namespace PriraRia
{
    class LevelFourteen : LevelEvents
    {
        bool distanceTrigger1;
        bool distanceTrigger2;
        bool distanceTrigger3;
        bool distanceTrigger4;
        bool distanceTrigger5;

        List<GunEnemy> realGuns = new List<GunEnemy>();

        List<GunEnemy> gravPlatformGuns = new List<GunEnemy>();

        List<GunEnemy> pt3Guns = new List<GunEnemy>();

        GunEnemy firstGravPlatGun;

        public List<BaseObstacle> pt3platforms1 = new List<BaseObstacle>();
        public List<BaseObstacle> pt3platforms2 = new List<BaseObstacle>();
        public List<BaseObstacle> pt3platforms3 = new List<BaseObstacle>();
        public List<BaseObstacle> platforms = new List<BaseObstacle>();
        bool stopFiring;
        Utility.Timer firstBarrage1;
        Utility.Timer firstBarrage2;
        Utility.Timer secondBarrage;

        #region Initialize

        public LevelFourteen(Level level) : base(level) { }

        /// <summary>
        /// The first Update gathers every gravityplatform obstacle into platforms.
        /// </summary>
        bool first = true;

        public override void Update(GameTime gameTime)
        {
            if(first == true)
            {
                first = false;
                foreach(BaseObstacle ob in level.obstacles)
                {
                    if(ob.type == "gravityplatform")
                    {
                        platforms.Add(ob);
                    }
                }


            }

            //SavePoint0.1
            if (level.Player.Position.X > 0 && level.Player.Position.X < 850)
            {
                // Between X 0 and 850 the lone gun fires and a 3 second repeating barrage starts.
                // distanceTrigger1 keeps it from starting again on each frame.
                if (distanceTrigger1 == false)
                {
                    firstGravPlatGun.Fire(4, 300);
                    firstBarrage1 = level.game.timers.Create(3, true, a =>
                    {
                        firstGravPlatGun.Fire(4, 300);
                    });
                    distanceTrigger1 = true;
                }
            }

            // Savepoint0.5

            if (level.Player.Position.X < 700 && distanceTrigger2 == true)
            {
                    // Once the player has passed X 850 and comes back below 700, both triggers
                    // reset and the second barrage stops, so the next frame starts a fresh first
                    // barrage. The gap between 700 and 850 stops the two zones from toggling every
                    // frame near one edge. Example: walking back from 900 to 690 stops the
                    // platform-gun barrage, and reaching 860 again stops the first barrage and
                    // restarts the platform barrage.
                    distanceTrigger1 = false;
                    distanceTrigger2 = false;
                    if (firstBarrage2 != null)
                    {
                        firstBarrage2.Stop();
                    }
            }

            //SavePoint1

            if(level.Player.Position.X > 850 && distanceTrigger2 == false)
            {
                    if (firstBarrage1 != null)
                    {
                        firstBarrage1.Stop();
                    }
                    distanceTrigger2 = true;
                    gravPlatformGuns[0].Fire(4, 200);
                    // i is shared by the outer repeating timer and both nested one-shot timers, so
                    // it cycles 1, 2, 3 across outer ticks. Each nested check reads i when its
                    // timer fires, not when it was scheduled.
                    int i = 0;
                   firstBarrage2 = level.game.timers.Create(3.2f, true, a =>
                   {
                       i += 1;
                       if (i == 4)
                       {
                           i = 1;
                       }
                       if (i == 1)
                       {
                           gravPlatformGuns[1].Fire(4, 200);
                       }
                       level.game.timers.Create(3.2f, false, b =>
                       {
                               if (i == 2)
                                   {
                                       gravPlatformGuns[2].Fire(4, 200);
                                   }
                               level.game.timers.Create(3.2f, false, c =>
                               {
                                   if (i == 3)
                                   {
                                       gravPlatformGuns[0].Fire(4, 200);
                                   }
                               });
                       });
                   });
                  // Only raised, so a player resuming from a later checkpoint keeps that
                  // checkpoint.
                  if (level.game.savePoint < 1)
                      level.game.savePoint = 1;
            }

            // SavePoint2

            if (level.Player.Position.X > 3593 && distanceTrigger3 == false)
            {
                distanceTrigger3 = true;
                if (level.game.savePoint < 2)
                    level.game.savePoint = 2;
                // Stops whichever first-section barrage is still running before the last section's
                // three-gun barrage starts, repeating every 3.3 seconds.
                if(firstBarrage1 != null)
                {
                    firstBarrage1.Stop();
                }
                if (firstBarrage2 != null)
                {
                    firstBarrage2.Stop();
                }
                pt3Guns[3].Fire(5);
                pt3Guns[4].Fire(5);
                int i = 0;
                secondBarrage = level.game.timers.Create(3.3f, true, a =>
                {
                    i += 1;
                    if(i == 3)
                    {
                        i = 1;
                    }
                    pt3Guns[3].Fire(5);
                    pt3Guns[4].Fire(5);
                    pt3Guns[1].Fire(5);
                });
            }

            //SavePoint3
            if (level.Player.Position.X > 5590 && distanceTrigger4 == false)
            {
                // The latch is set only when savePoint is 3 or 4, so with any other value this
                // check repeats every frame without effect.
                if (level.game.savePoint == 3 || level.game.savePoint == 4)
                {
                    level.game.savePoint = 4;
                    distanceTrigger4 = true;
                }
            }
            //EnemyFire
            if (level.Player.Position.X > 6727 && distanceTrigger5 == false)
            {
                distanceTrigger5 = true;
            }

        }

        public override void LoadLevel()
        {
            {
                // The exact type comparison excludes subclasses of BulletBillGun. The indexes
                // below need at least nine matching guns, taken in enemyGuns order.
                foreach (GunEnemy gun in level.enemyGuns)
                {
                    if (gun.GetType() == typeof(BulletBillGun))
                    {
                        realGuns.Add(gun);
                    }
                }
                firstGravPlatGun = realGuns[6];
                firstGravPlatGun.rotation = MathHelper.PiOver2 * -1f;
                gravPlatformGuns.Add(realGuns[3]);
                gravPlatformGuns.Add(realGuns[4]);
                gravPlatformGuns.Add(realGuns[5]);
                // MathHelper.Pi gives the platform guns a half turn. pt3Guns 0 to 2 get a quarter
                // turn, and 3 and 4 get minus a quarter turn.
                gravPlatformGuns[0].rotation = MathHelper.Pi;
                gravPlatformGuns[1].rotation = MathHelper.Pi;
                gravPlatformGuns[2].rotation = MathHelper.Pi;

                pt3Guns.Add(realGuns[0]);
                pt3Guns.Add(realGuns[1]);
                pt3Guns.Add(realGuns[2]);
                pt3Guns.Add(realGuns[7]);
                pt3Guns.Add(realGuns[8]);

                pt3Guns[0].rotation = MathHelper.PiOver2;
                pt3Guns[1].rotation = MathHelper.PiOver2;
                pt3Guns[2].rotation = MathHelper.PiOver2;
                pt3Guns[3].rotation = MathHelper.PiOver2 * -1f;
                pt3Guns[4].rotation = MathHelper.PiOver2 * -1f;

                if (level.game.firstTimePlayingLevel == true)
                {
                    level.game.firstTimePlayingLevel = false;
                    level.game.timers.Create(0.8f, false, a =>
                    {
                    });
                }
            }
        }
    }
}
    #endregion
