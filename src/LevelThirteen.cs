/*
 * Scripts level thirteen. LoadLevel collects twelve bullet bill guns and aims them, and Update
 * runs a barrage and checkpoints by player X. Past X 959 three repeating timers start firing
 * groups of guns, and past 2930 they stop. Save points 1 to 4 are granted in sequence: each
 * checkpoint is accepted only when savePoint already equals the one before it or itself.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Utility;

namespace PriraRia
{
    class LevelThirteen : LevelEvents
    {
        /// <summary>
        /// Filled on the first Update with every "gravityplatform" obstacle.
        /// </summary>
        public List<BaseObstacle> platforms = new List<BaseObstacle>();

        bool first = true;

        List<GunEnemy> realGuns = new List<GunEnemy>();

        public LevelThirteen(Level level)
            : base(level)
        {
        }

        public override void Update(GameTime gameTime)
        {
            if(first)
            {
                first = false;

                foreach (BaseObstacle obstacle in level.obstacles)
                {
                    int i = 0;
                    if(obstacle.type == "gravityplatform")
                    {
                        platforms.Add(obstacle);
                        i++;
                    }
                }
            }

            // Checkpoint 1 and the barrage start together. Guns 0, 2, 4 and 8 to 11 fire an
            // opening volley with Fire(2), while guns 1, 3 and 5 use Fire(3, 85f).
            if(level.Player.Position.X > 959f && !distanceTrigger1)
            {
                distanceTrigger1 = true;

                if (level.game.savePoint < 1)
                    level.game.savePoint = 1;

                realGuns[0].Fire(2);
                realGuns[2].Fire(2);
                realGuns[4].Fire(2);
                realGuns[8].Fire(2);
                realGuns[9].Fire(2);
                realGuns[10].Fire(2);
                realGuns[11].Fire(2);

                realGuns[1].Fire(3, 85f);
                realGuns[3].Fire(3, 85f);
                realGuns[5].Fire(3, 85f);

                // Every 3: guns 0, 2 and 4 repeat. Guns 8 to 11 fire only the opening volley.
                firstBarrage1 = level.game.timers.Create(3, true, (Timer a) =>
                {
                    realGuns[0].Fire(2);
                    realGuns[2].Fire(2);
                    realGuns[4].Fire(2);
                });

                // Every 4: guns 1, 3 and 5 repeat.
                firstBarrage2 = level.game.timers.Create(4, true, (Timer a) =>
                {
                    realGuns[1].Fire(3, 85f);
                    realGuns[3].Fire(3, 85f);
                    realGuns[5].Fire(3, 85f);
                });

                realGuns[6].Fire(2);
                realGuns[7].Fire(2);

                // Every 1: guns 6 and 7 repeat, after their own opening volley just above.
                secondBarrage = level.game.timers.Create(1, true, (Timer a) =>
                {
                    realGuns[6].Fire(2);
                    realGuns[7].Fire(2);
                });
            }

            if(level.Player.Position.X > 164*16 && !distanceTrigger2)
            {
                // The flag is set only at save point 1 or 2. At save point 0 it stays false and
                // the check repeats every frame past X 2624 (164 * 16).
                if(level.game.savePoint == 1 || level.game.savePoint == 2)
                {
                    distanceTrigger2 = true;

                    if (level.game.savePoint < 2)
                        level.game.savePoint = 2;
                }
            }

            if(level.Player.Position.X > 2930f && !distanceTrigger3)
            {
                if(level.game.savePoint == 2 || level.game.savePoint == 3)
                {
                    distanceTrigger3 = true;

                    if (level.game.savePoint < 3)
                        level.game.savePoint = 3;

                    // The null checks cover the case where the X 959 stage never ran, which leaves
                    // the timers unset.
                    if(firstBarrage1 != null)
                        firstBarrage1.Stop();

                    if(firstBarrage2 != null)
                        firstBarrage2.Stop();

                    if(secondBarrage != null)
                        secondBarrage.Stop();
                }
            }

            if(level.Player.Position.X > 5590f && !distanceTrigger4)
            {
                if(level.game.savePoint == 3 || level.game.savePoint == 4)
                {
                    if (level.game.savePoint < 4)
                        level.game.savePoint = 4;

                    distanceTrigger4 = true;
                }
            }

            

            // Only sets its flag; nothing else happens past X 6727.
            if(level.Player.Position.X > 6727f && !distanceTrigger5)
            {
                distanceTrigger5 = true;
            }
        }

        //BOOLZ
        private bool distanceTrigger1;
        private bool distanceTrigger2;
        private bool distanceTrigger3;
        private bool distanceTrigger4;
        private bool distanceTrigger5;

        private bool stopFiring;

        private Timer firstBarrage1;
        private Timer firstBarrage2;
        private Timer secondBarrage;

        public override void LoadLevel()
        {
            //gather the bullet bill guns and set their rotations
            foreach (GunEnemy g in level.enemyGuns)
            {
                if (g.GetType() == typeof(BulletBillGun))
                {
                    realGuns.Add(g);
                }
            }

            // Guns 0 to 7 face PI/2 and guns 8 to 11 face -PI/2. The level must hold at least
            // twelve BulletBillGuns for this indexing to succeed.
            realGuns[0].rotation = (float)(Math.PI * .5f);
            realGuns[1].rotation = (float)(Math.PI * .5f);
            realGuns[2].rotation = (float)(Math.PI * .5f);
            realGuns[3].rotation = (float)(Math.PI * .5f);
            realGuns[4].rotation = (float)(Math.PI * .5f);
            realGuns[5].rotation = (float)(Math.PI * .5f);
            realGuns[6].rotation = (float)(Math.PI * .5f);
            realGuns[7].rotation = (float)(Math.PI * .5f);
            realGuns[8].rotation = (float)(Math.PI * - .5f);
            realGuns[9].rotation = (float)(Math.PI * - .5f);
            realGuns[10].rotation = (float)(Math.PI * - .5f);
            realGuns[11].rotation = (float)(Math.PI * - .5f);

            if(level.game.firstTimePlayingLevel)
            {
                level.game.firstTimePlayingLevel = false;
                // One-shot 0.8 timer with an empty callback, created only on a first play.
                level.game.timers.Create(0.8f, false, (Timer a) =>
                {

                });
            }
        }
    }
}
