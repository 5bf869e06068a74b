/*
 * Scripts one level's save points and gun barrage from the player's X position. LoadLevel collects
 * the BulletBillGun enemies, the first Update collects the gravity platforms, and each Update
 * checks four checkpoint thresholds in order. A checkpoint advances only when savePoint equals the
 * previous or the same checkpoint. On a repeat it moves the first gravity platform to meet the
 * player.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Utility;
using DPSF;
#endregion

namespace PriraRia
{
    class LevelTen : LevelEvents
    {
        bool distanceTrigger1;
        bool distanceTrigger2;
        bool distanceTrigger3;
        bool distanceTrigger4;
        bool distanceTrigger5;
        List<GunEnemy> realGuns = new List<GunEnemy>();
        /// <summary>
        /// Filled on the first Update. Only platforms[0] is moved, so the checkpoints need at least
        /// one gravityplatform.
        /// </summary>
        public List<BaseObstacle> platforms = new List<BaseObstacle>();
        bool stopFiring;
        Utility.Timer firstBarrage;
        Utility.Timer secondBarrage;

 #region Initialize

        public LevelTen(Level level) : base(level) { }

        bool first = true;

        public override void Update(GameTime gameTime)
        {
            if (first == true)
            {
                first = false;
                foreach (BaseObstacle ob in level.obstacles)
                {
                if(ob.type == "gravityplatform")
                {
                    platforms.Add(ob);
                }
                }
            }

        
            //SavePoint0
            //SavePoint1
            if (level.Player.Position.X > 790 && distanceTrigger1 == false)
            {
                // The latch is set only inside this check, so with savePoint outside 0 and 1 the
                // threshold is tested again each frame without effect. Example: crossing X 790
                // with savePoint 1 puts platforms[0] at X 938 with Y increased by 336.
                if (level.game.savePoint == 0 || level.game.savePoint == 1)
                {
                    distanceTrigger1 = true;
                    if (level.game.savePoint == 1)
                    {
                        platforms[0].basePosition = new Vector2(938, platforms[0].basePosition.Y + 336);
                    }
                    level.game.savePoint = 1;
                }
            }
            //SavePoint2
            if (level.Player.Position.X > 1926 && distanceTrigger2 == false)
            {
                if (level.game.savePoint == 1 || level.game.savePoint == 2)
                {
                    distanceTrigger2 = true;
                    if (level.game.savePoint == 2)
                    {
                        platforms[0].basePosition = new Vector2(1826, platforms[0].basePosition.Y + 70);
                        realGuns[2].Fire(2);
                        realGuns[0].Fire(2);
                    }
                    if (level.game.savePoint == 1)
                    {
                        realGuns[2].Fire(2);
                        realGuns[0].Fire(2);
                    }
                    level.game.savePoint = 2;
                    // Guns 2 and 0 have fired on either entry path. This repeating 4 second timer
                    // fires gun 1 and pauses itself, then a 4 second one-shot fires guns 2 and 0
                    // and resumes it. The groups alternate until checkpoint 3 stops the timer.
                    firstBarrage = level.game.timers.Create(4f, true, a =>
                    {
                        realGuns[1].Fire(2);
                        level.game.timers.Create(4f, false, b =>
                        {
                            realGuns[2].Fire(2);
                            realGuns[0].Fire(2);
                            a.Resume();
                        });
                        a.Pause();
                    });
                }
            }
            //SavePoint3
            if (level.Player.Position.X > 3610 && distanceTrigger3 == false)
            {
                if (level.game.savePoint == 2 || level.game.savePoint == 3)
                {
                    if (level.game.savePoint == 3)
                    {
                        platforms[0].basePosition = new Vector2(3802, platforms[0].basePosition.Y + 96);
                    }
                    distanceTrigger3 = true;
                    level.game.savePoint = 3;
                    // The null check covers a run that reaches checkpoint 3 without starting the
                    // barrage here, such as resuming at checkpoint 3.
                    if (firstBarrage != null)
                    {
                        firstBarrage.Stop();
                    }
                }
            }
            //SavePoint4
            if (level.Player.Position.X > 5590 && distanceTrigger4 == false)
            {
                if (level.game.savePoint == 3 || level.game.savePoint == 4)
                {
                    if (level.game.savePoint == 4)
                    {
                        platforms[0].basePosition = new Vector2(5804, platforms[0].basePosition.Y - 96);
                    }
                    level.game.savePoint = 4;
                    distanceTrigger4 = true;
                }
            }
            //EnemyFire
            if (level.Player.Position.X > 6727 && distanceTrigger5 == false)
            {
                // Only sets the latch; nothing else happens at X 6727.
                distanceTrigger5 = true;
            }

        }

        public override void LoadLevel()
        {
            {
                foreach (GunEnemy gun in level.enemyGuns)
                {
                    // The exact type match keeps only BulletBillGun instances, in enemyGuns order.
                    // The checkpoint 2 event needs at least three of them.
                    if (gun.GetType() == typeof(BulletBillGun))
                    {
                        realGuns.Add(gun);
                    }
                }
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
