/*
 * Scripts one level from the player's horizontal position. Each Update checks a set of X
 * thresholds, and each event fires once, latched by its own distanceTrigger flag. The first Update
 * finds the gravity platform. The save-point events move that platform when the game resumes from
 * that checkpoint, and the lava event fades it out. LoadLevel turns ten enemy guns, and one
 * threshold starts a pair of timers that make the guns fire in two alternating groups.
 */
#region Using Statements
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
    class LevelFour : LevelEvents
    {
        public BaseObstacle platform;
        bool distanceTrigger1;
        bool distanceTrigger2;
        bool distanceTrigger3;
        bool distanceTrigger4;
        bool distanceTrigger5;
        bool distanceTrigger6;
        bool distanceTrigger7;
        bool distanceTrigger8;
        bool distanceTrigger9;
        bool playerStuckCheck = false;

        string message1 = "Your Gravity Shield is stuck on.  \nControl the gold platform with your wells.  \nDon't abandon the platform....unless it abandons you.";
        Vector2 messagePosition1 = new Vector2(-420, -60);
        
        #region Initialize

        public LevelFour(Level level) : base(level) { }

        /// <summary>
        /// Set at construction and cleared on the first Update, so the obstacle search runs once.
        /// If several gravityplatform obstacles exist, the last one wins, and the later triggers
        /// need at least one.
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
                        platform = ob;
                    }
                }
            }
            //SavePoint1
            
            if (level.Player.Position.X > 1450 && distanceTrigger1 == false)
            {
                distanceTrigger1 = true;
                // When savePoint already equals this checkpoint, the platform is moved, here to X
                // 1642 with Y reduced by 96. savePoint itself only ever rises.
                if(level.game.savePoint == 1)
                {
                    platform.basePosition = new Vector2(1642, platform.basePosition.Y - 96);
                }
                if (level.game.savePoint < 1)
                {
                    level.game.savePoint = 1;
                }
            }

            //SavePoint2

            if (level.Player.Position.X > 2150 && distanceTrigger2 == false)
            {
                distanceTrigger2 = true;
                // Same pattern: resuming at checkpoint 2 puts the platform at X 2022 with Y
                // increased by 288.
                if (level.game.savePoint == 2)
                {
                    platform.basePosition = new Vector2(2022, platform.basePosition.Y + 288);
                }
                if (level.game.savePoint < 2)
                {
                    level.game.savePoint = 2;
                }
            }

            //Savepoint3

            if (level.Player.Position.X > 2463 && distanceTrigger3 == false)
            {
                distanceTrigger3 = true;
                if(level.game.savePoint == 3)
                {
                    platform.basePosition = new Vector2(2628, platform.basePosition.Y + 288);
                }
                if (level.game.savePoint < 3)
                {
                    level.game.savePoint = 3;
                }
            }

            // SavePoint4

            if (level.Player.Position.X > 3260 && distanceTrigger5 == false)
            {
                distanceTrigger5 = true;
                // Checkpoint 4 only records progress and, unlike the earlier checkpoints, leaves
                // the platform where it is.
                if (level.game.savePoint < 4)
                {
                    level.game.savePoint = 4;
                }
            }

            // Lava fade

            if (level.Player.Position.X > 3390 && distanceTrigger6 == false)
            {
                distanceTrigger6 = true;
                platform.FadeOut(1, null);
            }

            //EnemyFire
            if (level.Player.Position.X > 1600 && distanceTrigger4 == false)
            {
                distanceTrigger4 = true;
                // Guns 5 to 9 fire once right away. After that, each tick of the outer timer fires
                // guns 0 to 4 and pauses itself. A 3.9 second one-shot timer then fires guns 5 to
                // 9 and resumes it, so the groups take turns about every 3.9 seconds. Nothing here
                // stops this timer.
                level.enemyGuns[5].Fire(1);
                level.enemyGuns[6].Fire(1);
                level.enemyGuns[7].Fire(1);
                level.enemyGuns[8].Fire(1);
                level.enemyGuns[9].Fire(1);
                level.game.timers.Create(3.9f, true, a =>
                {
                   
                        level.enemyGuns[0].Fire(1);
                        level.enemyGuns[1].Fire(1);
                        level.enemyGuns[2].Fire(1);
                        level.enemyGuns[3].Fire(1);
                        level.enemyGuns[4].Fire(1);
                        a.Pause();
                        level.game.timers.Create(3.9f, false, b =>
                        {
                            level.enemyGuns[5].Fire(1);
                            level.enemyGuns[6].Fire(1);
                            level.enemyGuns[7].Fire(1);
                            level.enemyGuns[8].Fire(1);
                            level.enemyGuns[9].Fire(1);
                            a.Resume();
                        });
                    
                });
            }

            // Message

            if (level.game.savePoint < 1 && distanceTrigger7 == false)
            {
                // Evaluated only once, on the first frame where savePoint is below 1, so the
                // message appears only if the player is at or left of X 256 on that frame.
                distanceTrigger7 = true;
                if (level.Player.Position.X <= 256)
                {
                    level.game.showMessage(message1, messagePosition1);
                }
            }

            if (level.Player.Position.X >= 256 && distanceTrigger8 == false)
            {
                // Hides the message once the player reaches X 256, whether or not it was shown.
                distanceTrigger8 = true;
                level.game.hideMessage();
            }
        }

        public override void LoadLevel()
        {
             {
                // Rotates guns 0 to 9 by minus a quarter turn, so enemyGuns must hold at least ten
                // entries.
                level.enemyGuns[0].rotation = MathHelper.PiOver2 * -1f;
                level.enemyGuns[1].rotation = MathHelper.PiOver2 * -1f;
                level.enemyGuns[2].rotation = MathHelper.PiOver2 * -1f;
                level.enemyGuns[3].rotation = MathHelper.PiOver2 * -1f;
                level.enemyGuns[4].rotation = MathHelper.PiOver2 * -1f;
                level.enemyGuns[5].rotation = MathHelper.PiOver2 * -1f;
                level.enemyGuns[6].rotation = MathHelper.PiOver2 * -1f;
                level.enemyGuns[7].rotation = MathHelper.PiOver2 * -1f;
                level.enemyGuns[8].rotation = MathHelper.PiOver2 * -1f;
                level.enemyGuns[9].rotation = MathHelper.PiOver2 * -1f;
               
            } 
        }
    }
}
    #endregion
