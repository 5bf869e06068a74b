/*
 * Scripts a level in which pressing one button sets laser obstacles moving. LoadLevel must run
 * before Update: it finds the Button item with itemID 1 and collects every obstacle typed "laser".
 * Update then latches position triggers, raising the save point to at least 1 past tile column 57,
 * and once the button is activated grants the player the key and moves the left-facing lasers each
 * frame.
 */
using Microsoft.Xna.Framework;
using Utility;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;


namespace PriraRia
{
    class LevelNineteen : LevelEvents
    {
        bool distanceTrigger1 = false;
        bool distanceTrigger2 = false;
        bool distanceTrigger3 = false;
        bool distanceTrigger4 = false;

        bool startLasers = false;

        BaseItem button1;

        /// <summary>
        /// Units per second, negative so lasers move toward smaller X; scaled by elapsed seconds, a
        /// 1/60 second frame moves a laser about 2.08 units left.
        /// </summary>
        float laserVel = -125;

        bool first = true;

        public List<BaseObstacle> lasers = new List<BaseObstacle>();

        public LevelNineteen(Level level) : base(level)
        {

        }

        public override void Update(GameTime gameTime)
        {
            if(first)
            {
                first = false;
            }
            switch (level.Player.Position.X > Tile.Width*57 && distanceTrigger3 == false)
            {
                case true:

                    distanceTrigger3 = true;
                    
                    if (level.game.savePoint < 1)
                    {
                        level.game.savePoint = 1;
                    }

                    break;
            }

            switch (level.Player.Position.X > 715 && distanceTrigger1 == false)
            {
                case true:

                    distanceTrigger1 = true;       

                    break;
            }

            switch (level.Player.Position.X > 1000 && distanceTrigger2 == false)
            {
                case true:

                    distanceTrigger2 = true;

                    break;
            }

            switch (startLasers)
            {
                case true:

                    foreach (BaseObstacle obstacle in lasers)
                    {
                        // Only obstacles whose against value is "left" move; other values leave
                        // them in place.
                        switch (obstacle.against)
                        {
                            case "left":

                                obstacle.basePosition.X += laserVel * (float)gameTime.ElapsedGameTime.TotalSeconds;

                                break;
                        }

                    }


                    break;
            }

            // The flag limits the key grant and laser start to the first frame the button reads as
            // activated.
            switch (button1.Activated() && distanceTrigger4 == false)
            {
                case true:
                    distanceTrigger4 = true;
                    startLasers = true;
                    level.Player.hasKey = true;
                    break;
            }


        }

        public override void LoadLevel()
        {
            for(int i = 0; i < level.items.Count; i++)
            {
                var item = level.items[i];

                // Exact type match, so subclasses of Button are not picked; if several match, the
                // last one in the list is kept.
                switch (item.GetType() == typeof(Button) && item.itemID == 1)
                {
                    case true:

                        button1 = item;

                        break;

                }

            }

            // Each call appends to lasers, which Update moves once startLasers is set.
            foreach (BaseObstacle obstacle in level.obstacles)
            {
                switch (obstacle.type)
                {
                    case "laser":

                        lasers.Add(obstacle);

                        break;
                }

            }

            if (level.game.firstTimePlayingLevel)
            {
                level.game.firstTimePlayingLevel = false;
            }
        }
    }
}
