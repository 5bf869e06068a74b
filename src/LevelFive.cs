/*
 * Scripts level five by watching the player's X position each frame and firing one-shot events as
 * it passes 160, 1000 and 1506. LoadLevel must run before Update, because it picks the two guns
 * from the level's gun list, aims both at π/2 and finds the moving platform. Update then uses the
 * first gun near the start and raises the save point at 1000 and 1506. At 1506 it also starts the
 * platform's endless back-and-forth and gun2's repeated firing.
 */
#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace PriraRia
{
    class LevelFive : LevelEvents
    {
        bool first = true;
        /// <summary>
        /// Each trigger flag latches once set, so its event runs at most once per LevelFive
        /// instance.
        /// </summary>
        bool distanceTrigger1;
        bool distanceTrigger2;
        bool distanceTrigger3;
        BaseObstacle platform1;
        GunEnemy gun;
        GunEnemy gun2;

        public LevelFive(Level level)
            : base(level)
        {
            
        }

        public override void Update(GameTime gameTime)
        {
            if (first)
            {
                first = false;
                
            }


            if (level.Player.Position.X > 160 && !distanceTrigger1)
            {
                distanceTrigger1 = true;
                // Only on a run from the very start, where the save point is still 0; when the
                // level is resumed from a later save point, the opening shot is skipped.
                if (level.game.savePoint == 0)
                {
                    gun.Fire(2);
                    gun.Detonate(.43f);
                }
            }
            if (level.Player.Position.X > 1000 && !distanceTrigger3)
            {
                    distanceTrigger3 = true;

                    // The < test means a save point already at 2 is never lowered back to 1.
                    if (level.game.savePoint < 1)
                    {
                        level.game.savePoint = 1;
                    }
                
            }
            if (level.Player.Position.X > 1506 && !distanceTrigger2)
            {
                distanceTrigger2 = true;
               

                    if (level.game.savePoint < 2)
                    {
                        level.game.savePoint = 2;
                    }
                    movePlatform1(gameTime);
                    gun2.Fire(1);
        // Besides the immediate shot above, a timer of length 3 with its flag set to true calls
        // gun2.Fire(1) again.
        level.game.timers.Create(3, true, (a) =>
        {
            gun2.Fire(1);
        });


            }

        }
        private void movePlatform1(GameTime gameTime)
        {
            // Shifts the platform by 4 in X with a length of 3, and its completion callback calls
            // movePlatform1Back, which moves it the other way and calls this method again, so one
            // call keeps the platform swinging indefinitely.
            platform1.Move(new Vector2(4, 0),3, gameTime,  (end) => { movePlatform1Back(gameTime); });      

        }
        private void movePlatform1Back(GameTime gameTime)
        {
            platform1.Move(new Vector2(-4, 0), 3, gameTime, (end) => { movePlatform1(gameTime); });      
        }

        public override void LoadLevel()
        {

            if (level.game.firstTimePlayingLevel)
            {
                level.game.firstTimePlayingLevel = false;
                level.game.timers.Create(4f/ 5f, false, (a) =>
                {
                        
                });
            }
            // Needs at least two entries in enemyGuns: index 1 is the gun fired near the start and
            // index 0 is the gun fired at X 1506.
            gun = level.enemyGuns[1];
             gun2 = level.enemyGuns[0];
             gun.rotation = (float)(Math.PI / 2);
        gun2.rotation = (float)(Math.PI / 2);
             // If several obstacles have type "normalplatform", the last one in the list becomes
             // platform1; if none has it, platform1 stays null.
             foreach (BaseObstacle ob in level.obstacles)
             {
                if (ob.type == "normalplatform")
                {
                    platform1 = ob;
                }
               
             }
        }

        
    }
}
