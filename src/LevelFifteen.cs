/*
 * Scripts a climbing level of rising lasers and timed gun barrages. LoadLevel must run first: it
 * sorts the level's BulletBillGun enemies into groups by list position and collects the laser
 * obstacles. Each Update moves every bottom-anchored laser upward, starts the alternating barrages
 * once per trigger point, and raises the save point at three checkpoints; after a respawn there it
 * also moves the lasers back down below that checkpoint.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
    class LevelFifteen : LevelEvents
    {
        private List<GunEnemy> realGuns = new List<GunEnemy>();
        private List<GunEnemy> gravPlatformGuns = new List<GunEnemy>();
        private List<GunEnemy> pt1Guns = new List<GunEnemy>();
        private List<GunEnemy> pt3Guns = new List<GunEnemy>();
        private List<GunEnemy> pt4Guns = new List<GunEnemy>();
        public List<BaseObstacle> lasers = new List<BaseObstacle>();
        public List<BaseObstacle> pt3platforms2 = new List<BaseObstacle>();
        public List<BaseObstacle> pt3platforms3 = new List<BaseObstacle>();
        public List<BaseObstacle> platforms = new List<BaseObstacle>();

        bool distanceTrigger1 = false;
        bool distanceTrigger2 = false;
        bool distanceTrigger3 = false;
        bool distanceTrigger4 = false;
        bool distanceTrigger5 = false;
        private bool stopFiring;

        private Utility.Timer firstBarrage1;
        private Utility.Timer firstBarrage2;
        private Utility.Timer secondBarrage;

        private bool first = true;

        public LevelFifteen(Level level) : base(level)
        {
        }

        public override void Update(GameTime gameTime)
        {
            // Lasers rise at 24 units per second, 40 in hard mode; at 60 frames per second that is
            // 0.4 units per frame on normal. Negative Y moves up the screen.
            float laserSpeedDifference = -24;
            if (level.game.hardMode)
                laserSpeedDifference = -40;

            foreach (var laser in lasers)
            {
                // Only lasers anchored at the bottom move; the rest keep their place.
                if (laser.against == "bottom")
                    laser.basePosition.Y += laserSpeedDifference * (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            if (first)
            {
                first = false;
            }

            // Passes on the first update with positive X, so both first-section barrages start as
            // soon as play begins.
            if (level.Player.Position.X > 0 && !distanceTrigger1)
            {
                int barrageNumber = 0;
                pt1Guns[0].Fire(3);

                // The closures keep sharing barrageNumber after Update returns; it cycles 1, 2, 1,
                // 2 on successive 3.2 s ticks. On a tick reading 1 the second gun fires at once,
                // and every tick schedules a one-shot that fires the first gun 3.2 s later only if
                // the counter then reads 2.
                firstBarrage1 = level.game.timers.Create(3.2f, true, _ =>
                {
                    barrageNumber++;
                    if (barrageNumber == 3)
                        barrageNumber = 1;


                    if (barrageNumber == 1)
                        pt1Guns[1].Fire(3);
                    level.game.timers.Create(3.2f, false, __ =>
                    {
                        if (barrageNumber == 2)
                            pt1Guns[0].Fire(3);
                    });
                });

                int barrage2Number = 0;
                pt3Guns[1].Fire(1);


                // Same scheme with a 3.4 s period and Fire(1) on the two pt3 guns, opening with
                // the second gun of the pair.
                firstBarrage2 = level.game.timers.Create(3.4f, true, _ =>
                {
                    barrage2Number++;
                    if (barrage2Number == 3)
                        barrage2Number = 1;


                    if (barrage2Number == 1)
                        pt3Guns[0].Fire(1);
                    level.game.timers.Create(3.4f, false, __ =>
                    {
                        if (barrage2Number == 2)
                            pt3Guns[1].Fire(1);
                    });
                });


                distanceTrigger1 = true;
            }


            // A Y below 1500 means the player has climbed above that height; this starts the pt4
            // barrages once.
            if (level.Player.Position.Y < 1500 && !distanceTrigger2)
            {
                distanceTrigger2 = true;
                int barrageNumber = 0;
                pt4Guns[0].Fire(3, 90f);

                level.game.timers.Create(3.1f, true, _ =>
                {
                    barrageNumber++;
                    if (barrageNumber == 3)
                        barrageNumber = 1;

                    if (barrageNumber == 1)
                        pt4Guns[1].Fire(3, 90f);
                    level.game.timers.Create(3.1f, false, __ =>
                    {
                        if (barrageNumber == 2)
                            pt4Guns[0].Fire(3, 90f);
                    });
                });


                // Guns 2 and 4 fire together and alternate with gun 3 on a 2 s period, using the
                // same counter scheme.
                int barrageNumber2 = 0;
                pt4Guns[2].Fire(1);
                pt4Guns[4].Fire(1);

                level.game.timers.Create(2f, true, _ =>
                {
                    barrageNumber2++;
                    if (barrageNumber2 == 3)
                        barrageNumber2 = 1;

                    if (barrageNumber2 == 1)
                        pt4Guns[3].Fire(1);
                    level.game.timers.Create(2f, false, __ =>
                    {
                        if (barrageNumber2 == 2)
                        {
                            pt4Guns[2].Fire(1);
                            pt4Guns[4].Fire(1);
                        }
                    });
                });
            }

            if (level.Player.Position.X > 1440 && level.Player.Position.Y < 2545 && !distanceTrigger3)
            {
                distanceTrigger3 = true;
                if (level.game.savePoint < 1)
                {
                    level.game.savePoint = 1;
                }

                // After a respawn at this checkpoint the rising lasers restart at Y 2735, below
                // this check's 2545 line, rather than wherever they had climbed to.
                if (level.justSpawned)
                {
                    foreach (var laser in lasers)
                    {
                        if (laser.against == "bottom")
                            laser.basePosition.Y = 2735;
                    }
                }
            }

            if (level.Player.Position.X < 1701 && level.Player.Position.Y < 1825 && !distanceTrigger4)
            {
                distanceTrigger4 = true;
                if (level.game.savePoint < 2)
                {
                    level.game.savePoint = 2;
                }
                // Respawn reset for the second checkpoint, placing lasers at Y 2016 under its 1825
                // line.
                if (level.justSpawned)
                {
                    foreach (var laser in lasers)
                    {
                        if (laser.against == "bottom")
                            laser.basePosition.Y = 2016;
                    }
                }
            }


            if (level.Player.Position.X > 1619 && level.Player.Position.Y < 1153 && !distanceTrigger5)
            {
                distanceTrigger5 = true;
                if (level.game.savePoint < 3)
                {
                    level.game.savePoint = 3;
                }

                // Respawn reset for the third checkpoint, placing lasers at Y 1344 under its 1153
                // line.
                if (level.justSpawned)
                {
                    foreach (var laser in lasers)
                    {
                        if (laser.against == "bottom")
                            laser.basePosition.Y = 1344;
                    }
                }
            }
        }

        public override void LoadLevel()
        {
            // Exact type equality leaves out subclasses of BulletBillGun; the group indices below
            // need at least nine such guns, taken in level.enemyGuns order.
            foreach (var gun in level.enemyGuns)
            {
                if (gun.GetType() == typeof(BulletBillGun))
                    realGuns.Add(gun);
            }

            pt4Guns.Add(realGuns[0]);
            pt4Guns.Add(realGuns[1]);
            pt4Guns.Add(realGuns[2]);
            pt4Guns.Add(realGuns[3]);
            pt4Guns.Add(realGuns[4]);
            pt3Guns.Add(realGuns[5]);
            pt3Guns.Add(realGuns[6]);
            // pt1Guns[0] is realGuns[8], so the opening shot at the first trigger comes from the
            // ninth gun.
            pt1Guns.Add(realGuns[8]);
            pt1Guns.Add(realGuns[7]);

            int amountOfLasers = 0;
            foreach (var obstacle in level.obstacles)
            {
                amountOfLasers = 0;
                if (obstacle.type == "laser")
                {
                    lasers.Add(obstacle);
                    amountOfLasers++;
                }
            }

            // Half-turn for the first pt3 gun and quarter-turns for the first two pt4 guns, set
            // before any barrage starts.
            pt3Guns[0].rotation = -MathHelper.Pi;

            pt4Guns[0].rotation = MathHelper.Pi/2;
            pt4Guns[1].rotation = MathHelper.Pi/2;




            // Clearing the flag makes this block run only on the first load.
            if (level.game.firstTimePlayingLevel)
            {
                level.game.firstTimePlayingLevel = false;
                level.game.timers.Create(0.8f, false, _ => { });
            }

        }
    }
}
