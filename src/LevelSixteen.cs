/*
 * Scripts the turret barrages of one level as the player moves right. LoadLevel picks out the
 * level's BulletBillGun enemies and splits them into four groups by their order in
 * level.enemyGuns. It also sets each group's rotation. Update then compares the player's X
 * position against four rising thresholds. Crossing a threshold fires the next group at once,
 * stops the previous group's repeating timer and starts a new repeating timer for the new group.
 * LoadLevel must run before Update, because Update indexes the group lists directly.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Utility;


namespace PriraRia
{
    class LevelSixteen : LevelEvents
    {
        /// <summary>
        /// Each distanceTrigger flag latches once its threshold has been handled. This way its
        /// block runs only once per instance, even though Update is called every frame.
        /// </summary>
        private bool distanceTrigger1;
        private bool distanceTrigger2;
        private bool distanceTrigger3;
        private bool distanceTrigger4;
        private bool distanceTrigger5;
        private bool stopFiring = false;

        Utility.Timer firstBarrage1;
        Utility.Timer firstBarrage2;
        Utility.Timer secondBarrage;
        Utility.Timer thirdBarrage;
        List<GunEnemy> realGuns = new List<GunEnemy>();
        private List<GunEnemy> gravPlatformGuns = new List<GunEnemy>();
        private List<GunEnemy> pt1Guns = new List<GunEnemy>();
        private List<GunEnemy> pt3Guns = new List<GunEnemy>();
        private List<GunEnemy> pt2Guns = new List<GunEnemy>();
        private List<GunEnemy> pt4Guns = new List<GunEnemy>();

        public List<BaseObstacle> lasers = new List<BaseObstacle>();
        public List<BaseObstacle> pt3platforms2 = new List<BaseObstacle>();
        public List<BaseObstacle> pt3platforms3 = new List<BaseObstacle>();
        public List<BaseObstacle> platforms = new List<BaseObstacle>();

        private bool first = true;

        /// <summary>
        /// Create level events for the current level.
        /// </summary>
        /// <param name="level">game's current level</param>
        public LevelSixteen(Level level) : base(level) { }


        /// <summary>
        /// Update level events of the current level.
        /// </summary>
        /// <param name="gameTime">current game time</param>
        public override void Update(GameTime gameTime)
        {
            if (first)
            {
                first = false;
            }

            
            // The threshold blocks are ordered by rising X. If the player passes several
            // thresholds in one frame, each earlier block still runs first and creates the timer
            // that the next block stops.
            if (level.Player.Position.X > 0f && !distanceTrigger1)
            {
                // This only raises the save point, so a stored value of 2 stays 2 when the player
                // passes here again.
                if (level.game.savePoint < 1)
                {
                    level.game.savePoint = 1;
                }

                //fire 2
                pt1Guns[0].Fire(2);

                //create pt 1 repeating barrage
                firstBarrage1 = level.game.timers.Create(0.5f, true, delegate(Timer a)
                {
                    pt1Guns[0].Fire(2);
                });

                distanceTrigger1 = true;
            }



            // Stopping firstBarrage1 here relies on the X > 0 block having created it. Any X above
            // 1600 is also above 0, so that block has already run.
            if (level.Player.Position.X > 1600 && !distanceTrigger2)
            {
                //stop first barrage
                firstBarrage1.Stop();

                //turn on second barrage
                distanceTrigger2 = true;
                pt2Guns[0].Fire(1);
                pt2Guns[1].Fire(1);

                // This repeating timer fires both pt2 guns together every 1.4 seconds. The other
                // groups use 0.5-second timers.
                firstBarrage2 = level.game.timers.Create(1.4f, true, delegate(Timer a)
                {
                    pt2Guns[0].Fire(1);
                    pt2Guns[1].Fire(1);
                });

            }

            // Besides switching barrages, this point raises the save point to 2.
            if (level.Player.Position.X > 3456 && !distanceTrigger3)
            {
                distanceTrigger3 = true;

                firstBarrage2.Stop();

                //turn on second barrage
                pt3Guns[0].Fire(2);


                secondBarrage = level.game.timers.Create(0.5f, true, delegate(Timer a)
                {
                    pt3Guns[0].Fire(2);
                });

                if (level.game.savePoint < 2)
                {
                    level.game.savePoint = 2;
                }
            }

            if (level.Player.Position.X > 4992 && !distanceTrigger4)
            {
                distanceTrigger4 = true;
                // thirdBarrage is the last timer created here, and Update does not stop it.
                secondBarrage.Stop();
                pt4Guns[0].Fire(2);


                thirdBarrage = level.game.timers.Create(0.5f, true, delegate(Timer a)
                {
                    pt4Guns[0].Fire(2);
                });

            }

        }




        /// <summary>
        /// Load the events of the current level and related files
        /// </summary>
        public override void LoadLevel()
        {

            var checkPoint = level.game.savePoint;

            #region enemies and enemyGuns
            // Only exact BulletBillGun instances are kept, because GetType equality excludes
            // subclasses. realGuns keeps the order of level.enemyGuns. The indexing below needs at
            // least five such guns or it throws ArgumentOutOfRangeException.
            foreach (GunEnemy bill in level.enemyGuns)
            {
                if (bill.GetType() == typeof(BulletBillGun))
                    realGuns.Add(bill);
            }

            //puts certain guns in certain lists
            pt1Guns.Add(realGuns[3]);
            // A gun's group depends only on its position in realGuns. For example, the fourth
            // BulletBillGun becomes the single pt1 gun and the fifth becomes the pt3 gun.
            pt2Guns.Add(realGuns[0]);
            pt2Guns.Add(realGuns[1]);
            pt4Guns.Add(realGuns[2]);
            pt3Guns.Add(realGuns[4]);

            //rotates all the pt1 guns
            pt1Guns[0].rotation = 0;

            //rotates all the pt2 guns
            pt2Guns[0].rotation = MathHelper.Pi/2;
            // Rotations are in radians: Pi/2 is a quarter turn, -Pi/2 the opposite quarter turn,
            // and -Pi/4 an eighth turn the other way.
            pt2Guns[1].rotation = MathHelper.Pi/2;

            //rotates all the pt3 guns
            pt3Guns[0].rotation = -MathHelper.Pi/2;

            //rotates all the pt4 guns
            pt4Guns[0].rotation = -MathHelper.Pi / 4;
            #endregion



            if (level.game.firstTimePlayingLevel == true)
            {
                // The flag is cleared before the timer is created, so later loads of the level
                // skip this block.
                level.game.firstTimePlayingLevel = false;
                level.game.timers.Create(0.8f, false, delegate(Utility.Timer t) {
                });

            }

        }
    }
}
