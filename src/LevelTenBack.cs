/*
 * Sets the game's save point as the player moves right: crossing X 800 (32 times 25), 2100 and
 * 3700 assigns 1, 2 and 3, each once per instance through its own flag.
 */
using Microsoft.Xna.Framework;
using Utility;
using Microsoft.Xna.Framework.Content;

namespace PriraRia
{
    class LevelTenBack : LevelEvents
    {
        bool distanceTrigger1 = false;
        bool distanceTrigger2 = false;
        bool distanceTrigger3 = false;
        bool distanceTrigger4 = false;

        BaseObstacle platform1;

        BaseObstacle platform2;

        GunEnemy gun;

        bool first = true;

        public LevelTenBack(Level level) : base(level)
        {

        }

        public override void Update(GameTime gameTime)
        {
            if (first)
            {
                first = false;
            }

            // These assign rather than raise, and run in order each frame, so a jump past 800 and
            // 2100 in one frame sets 1 then 2, ending at 2.
            switch (level.Player.Position.X > 32 * 25 && distanceTrigger1 == false)
            {
                case true:

                    distanceTrigger1 = true;
                    level.game.savePoint = 1;
                    break;
            }
            switch (level.Player.Position.X > 2100 && distanceTrigger2 == false)
            {
                case true:

                    distanceTrigger2 = true;
                    level.game.savePoint = 2;
                    break;
            }
            switch (level.Player.Position.X > 3700 && distanceTrigger3 == false)
            {
                case true:

                    distanceTrigger3 = true;
                    level.game.savePoint = 3;
                    
                    break;
            }
           
            // Latched the same way, without touching the save point.
            switch (level.Player.Position.X > 5540 && distanceTrigger4 == false)
            {
                case true:
                    distanceTrigger4 = true;

                    break;
            }

        }


        public override void LoadLevel()
        {
        }
    }
}
