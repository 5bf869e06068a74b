/*
 * Runs level twenty-two's scripted events from the player's X position. Its one working event
 * raises the save point to 1 the first time X passes 2752. The triggers at 715 and 1000 only set
 * their latch flags. LoadLevel just clears the game's first-time-playing flag.
 */
#region Using Statements

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace PriraRia
{
    class LevelTwentyTwo : LevelEvents
    {
        bool first = true;
        float laserVel = -125f;
        bool distanceTrigger1;
        bool distanceTrigger2;
        bool distanceTrigger3;
        bool distanceTrigger4;
        bool startLasers;
        BaseItem button1;
        public List<BaseObstacle> lasers = new List<BaseObstacle>() { };

        public LevelTwentyTwo(Level level)
            : base(level)
        {

        }

        public override void Update(GameTime gameTime)
        {
            if (first)
            {
                first = false;

            }
            
            // Checked before the lower thresholds, and each check stands alone, so a player who
            // appears past all three positions latches every flag in the same frame.
            if (level.Player.Position.X > 2752 && !distanceTrigger3)
            {
                distanceTrigger3 = true;
                
                // Raises the save point but never lowers it, so a save point already above 1 is
                // kept.
                if (level.game.savePoint < 1)
                {
                    level.game.savePoint = 1;
                }

            }
            if (level.Player.Position.X > 715 && !distanceTrigger1)
            {
                distanceTrigger1 = true;
                
            }
            if (level.Player.Position.X > 1000 && !distanceTrigger2)
            {
                distanceTrigger2 = true;

            }
        }

        public override void LoadLevel()
        {

            if (level.game.firstTimePlayingLevel)
            {
                level.game.firstTimePlayingLevel = false;
            }
        }
    }

}
