/*
 * Runs a level in three gun stages keyed to the player's horizontal position. LoadLevel picks out
 * the BulletBillGun enemies and assigns one to each stage, and then Update starts each stage once
 * its distance is passed. A stage fires its gun at once and keeps refiring it on a half-second
 * timer, stops the previous stage's timer so only one stage timer runs, and raises the save point.
 * LoadLevel must run before Update, because Update indexes the stage lists directly.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
namespace PriraRia
{
    class LevelTwentyOne : LevelEvents
    {
        List<GunEnemy> realGuns = new List<GunEnemy>();
        List<GunEnemy> gravPlatformGuns = new List<GunEnemy>();
        List<GunEnemy> pt1Guns = new List<GunEnemy>();
        List<GunEnemy> pt3Guns = new List<GunEnemy>();

        List<GunEnemy> pt2Guns = new List<GunEnemy>();
        List<GunEnemy> pt4Guns = new List<GunEnemy>();
        public List<BaseObstacle> lasers = new List<BaseObstacle>();
        public List<BaseObstacle> pt3platforms2 = new List<BaseObstacle>();
        public List<BaseObstacle> pt3platforms3 = new List<BaseObstacle>();
        public List<BaseObstacle> platforms = new List<BaseObstacle>();
        bool distanceTrigger1 = false;
        bool distanceTrigger2 = false;
        bool distanceTrigger3 = false;
        bool distanceTrigger4 = false;
        bool distanceTrigger5 = false;
        bool first = true;

        bool stopFiring = false;
        public LevelTwentyOne(Level level) : base(level)
        {
        }
        Utility.Timer firstBarrage1;
        Utility.Timer firstBarrage2;
        Utility.Timer secondBarrage;
        Utility.Timer thirdBarrage;


        public override void Update(GameTime gameTime)
        {
            if (first) {
                first = false;
            }
                // The blocks run top to bottom within one call. Even a player who starts past 2496
                // therefore gets firstBarrage1 set here before the next block stops it.
                if (level.Player.Position.X > 0 && !distanceTrigger1) {
                    pt1Guns[0].Fire(2);

                    firstBarrage1 = level.game.timers.Create(.5f, true, a => {
                        pt1Guns[0].Fire(2);
                    });
                    distanceTrigger1 = true;
                }
            
            if (level.Player.Position.X > 2496 && !distanceTrigger2) {
                // The save point only rises here. A save point already at 2 stays at 2.
                if (level.game.savePoint < 1) {
                    level.game.savePoint = 1;
                }
                firstBarrage1.Stop();
                distanceTrigger2 = true;

                pt2Guns[0].Fire(2);
                firstBarrage2 = level.game.timers.Create(.5f, true, a => {
                    pt2Guns[0].Fire(2);
                });
            }
            if (level.Player.Position.X > 3840 && !distanceTrigger3) {
                distanceTrigger3 = true;

                firstBarrage2.Stop();
                pt3Guns[0].Fire(2);
                secondBarrage = level.game.timers.Create(.5f, true, a => {
                    pt3Guns[0].Fire(2);
                });
                if (level.game.savePoint < 2) {
                    level.game.savePoint = 2;
                }
            }
            // This threshold only sets its flag, with no gun or save point change at 4992.
            if (level.Player.Position.X > 4992 && !distanceTrigger4) {
                distanceTrigger4 = true;
            }

        }
        public override void LoadLevel()
        {
            int savePoint = level.game.savePoint;
            foreach (GunEnemy gun in level.enemyGuns) {
                if (gun.GetType() == typeof(BulletBillGun)) {
                    realGuns.Add(gun);
                }
            }
            // Guns are taken in the order level.enemyGuns lists the BulletBillGun ones, and the
            // stages use them in reverse: the third for stage one and the first for stage three.
            // With fewer than three such guns these indexes throw.
            pt1Guns.Add(realGuns[2]);
            pt2Guns.Add(realGuns[1]);
            pt3Guns.Add(realGuns[0]);
            pt1Guns[0].rotation = 0;
            pt2Guns[0].rotation = 0;
            pt3Guns[0].rotation = 0;
        }
    }
}
