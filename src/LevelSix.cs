/*
 * Scripts level six. LoadLevel must run before Update: it binds the Button with itemID 1, the
 * first enemy gun, and two "normalplatform" obstacles, and Update uses all of them. Each frame,
 * Update compares the player's X against fixed thresholds, and a flag per event makes each one run
 * only once. The events raise savePoint to 1 and then 2, fire and detonate the gun, and, once the
 * button is activated, set both platforms oscillating in opposite directions, grant the key and
 * fade out the first back object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Utility;

namespace PriraRia {
	/// <summary>
	/// This is where the hitboxs for level six are defined.
	/// </summary>
	class LevelSix : LevelEvents  {
		
		//hit box triggers
		private bool distanceTrigger1 = false;
		private bool distanceTrigger2 = false;
		private bool distanceTrigger3 = false;
		private bool distanceTrigger4 = false;
		private bool first = true; // if its the first time playing this level
		
		private BaseObstacle platform1, platform2;
		
		private GunEnemy gun;
		
		//switch
		private BaseItem button1;

		public LevelSix (Level level) : base(level) {
			
			
		}

        public override void Update(GameTime gameTime)
        {
            if (first)
            {
                first = false;
            }
            // Each flag latches, so an event runs once per LevelSix instance even while the player
            // stays past its threshold.
            if(level.Player.Position.X > 715 && !distanceTrigger1) {
				distanceTrigger1 = true;
				
				//activate save
				if(level.game.savePoint < 1)
				{
					level.game.savePoint = 1;
				}
			}
			if(level.Player.Position.X > 1000 && !distanceTrigger2) {
				distanceTrigger2 = true;
				gun.Fire(2);
				gun.Detonate(0.14f);	
			}
			if(level.Player.Position.X > 1600 && !distanceTrigger3) {
				distanceTrigger3 = true;
				
				//activate save
				if(level.game.savePoint < 2)
				{
					level.game.savePoint = 2;
				}
			} 
			// This only works if LoadLevel found a Button with itemID 1.
			if(button1.Activated() && !distanceTrigger4) {
				distanceTrigger4 = true;
				// platform1 starts moving by (0, -4) and platform2 by (0, 4), so the two travel in
				// opposite directions.
				movePlatform1(gameTime);
				movePlatform2(gameTime);
				level.Player.hasKey = true;
				level.backObjects[0].FadeOut(1f);
			}
        }

        /// <summary>
        /// This method and movePlatform1Back each start the other from the Move completion
        /// callback, so the platform oscillates without end. The gameTime passed along is the one
        /// from the button-press frame.
        /// </summary>
        private void movePlatform1(GameTime gameTime)
        {
			platform1.Move(new Vector2(0, -4), 3, gameTime, end => {
				movePlatform1Back(gameTime);
			});
		}
		
		private void movePlatform1Back(GameTime gameTime) 
		{
			platform1.Move(new Vector2(0, 4), 3, gameTime, end => {
				movePlatform1(gameTime);
			});
		}	

		private void movePlatform2(GameTime gameTime)
        {
			platform2.Move(new Vector2(0, 4), 3, gameTime, end => {
				movePlatform2Back(gameTime);
			});
		}
		
		private void movePlatform2Back(GameTime gameTime) 
		{
			platform2.Move(new Vector2(0, -4), 3, gameTime, end => {
				movePlatform2(gameTime);
			});
		}	

        public override void LoadLevel()
        {
            //find the switch among the level items
            int count = level.items.Count;
            for (int i = 0; i < count; i++)
            {
                BaseItem item = level.items[i];
                if (item.GetType() == typeof(Button) && item.itemID == 1)
                {
                    button1 = item;
                }
            }
            gun = level.enemyGuns[0];
            gun.rotation = (float)(System.Math.PI / 2);

            //check if this is the first time playing the level
            if (level.game.firstTimePlayingLevel)
            {
                    level.game.firstTimePlayingLevel = false;
                    level.game.timers.Create(0.8f, false, delegate (Timer a) { });
            }
            // platform1 takes the first "normalplatform", and every later match overwrites
            // platform2. For example, platforms A, B, C give platform1 = A and platform2 = C.
            bool firstPlatform = false;
            foreach (BaseObstacle obs in level.obstacles)
            {
                if (obs.type == "normalplatform" && !firstPlatform)
                {
                    platform1 = obs;
                    firstPlatform = true;
                }
                else if (obs.type == "normalplatform")
                {
                    if (firstPlatform)
                    {
                        platform2 = obs;
                    }
                }
            }
        }
    }
}
