/*
 * Runs the scripted events of one level based on how far right the player has gone. Update is
 * called every frame and checks the player's X position against fixed thresholds. Each threshold
 * has its own flag, so its action happens only once. The actions show or hide tutorial messages,
 * start gun firing that repeats on game timers, and raise the game's save point to a checkpoint.
 * LoadLevel turns all three enemy guns a quarter turn.
 */
using Microsoft.Xna.Framework.Graphics;
using Utility;
using Microsoft.Xna.Framework;

namespace PriraRia
{
    class LevelTwo : LevelEvents
    {
        bool distanceTrigger1 = false;
        bool distanceTrigger2 = false;
        bool distanceTrigger3 = false;
        bool distanceTrigger4 = false;
        bool distanceTrigger5 = false;
        bool distanceTrigger6 = false;
        bool distanceTrigger7 = false;
        bool distanceTrigger8 = false;
        bool stopFiring = false;
        bool playerStuckCheck = false;
        /// <summary>
        /// The message positions are relative offsets passed to showMessage.
        /// </summary>
        string message1 = "You can jump on these enemies.";
        Vector2 messagePosition1 = new Vector2(-420, 100);
        string message2 = "These gold enemies are affected by your gravity wells.  \nAll gold objects you encounter are affected by wells.";
        Vector2 messagePosition2 = new Vector2(-320, 100);

        public LevelTwo(Level level)
            : base(level)
        {
            // In hard mode the hint texts are cleared. showMessage is still called, just with
            // empty strings.
            if (level.game.hardMode == true)
            {
                message1 = "";
                message2 = "";
            }
        }

        public override void Update(GameTime gameTime)
        {   
            // The flag is set whether or not the message is shown. If the player is already past
            // 1088 on the first frame beyond 960, for example after a fast jump, the hint is never
            // shown.
            if (level.Player.Position.X >= 960 & !distanceTrigger5)
            {
                distanceTrigger5 = true;

                if (level.Player.Position.X <= 1088)
                {
                    level.game.showMessage(message1, messagePosition1);
                }
            }

            if (level.Player.Position.X >= 1536 & !distanceTrigger6)
            {
                distanceTrigger6 = true;

                level.game.hideMessage();
            }

            // This works like the first hint, with a window from 1728 to 1856.
            if (level.Player.Position.X >= 1728 & !distanceTrigger7)
            {
                distanceTrigger7 = true;
                if (level.Player.Position.X <= 1856)
                {
                    level.game.showMessage(message2, messagePosition2);
                }
            }

            if (level.Player.Position.X >= 1984 & !distanceTrigger8)
            {
                distanceTrigger8 = true;

                level.game.hideMessage();
            }



            if (level.Player.Position.X > 500 & !distanceTrigger4)
            {
                level.enemyGuns[1].Fire(1);
                distanceTrigger4 = true;
                // This makes the two guns fire in turn. Gun 1 fires now. After 1.5 s the outer
                // timer fires gun 0 and pauses itself. A second 1.5 s timer then fires gun 1 and
                // resumes the outer timer. Each gun ends up firing every 3 s.
                level.game.timers.Create(1.5f, true, delegate(Timer timer)
                {
                    level.enemyGuns[0].Fire(1);
                    timer.Pause();
                    level.game.timers.Create(1.5f, false, delegate(Timer timer3)
                    {
                        level.enemyGuns[1].Fire(1);
                        timer.Resume();
                    });
                });
            }
            if (level.Player.Position.X > 800 & !distanceTrigger1)
            {
                distanceTrigger1 = true;
                // The save point is only ever raised. If the player restarts from checkpoint 2,
                // crossing 800 leaves it at 2.
                if (level.game.savePoint < 1)
                {
                    level.game.savePoint = 1;
                }
                // Gun 2 fires once now and then every 0.6 s for as long as the timer runs.
                level.enemyGuns[2].Fire(2);
                level.game.timers.Create(0.6f, true, delegate(Timer timer)
                {
                    level.enemyGuns[2].Fire(2);
                });
            }

            if (level.Player.Position.X > 1530 & !distanceTrigger2)
            {
                distanceTrigger2 = true;

                if (level.game.savePoint < 2)
                {
                    level.game.savePoint = 2;
                }

            }
            if (level.Player.Position.X > 2600 & !distanceTrigger3)
            {
                distanceTrigger3 = true;

                if (level.game.savePoint < 3)
                {
                    level.game.savePoint = 3;
                }
            }
        }

        public override void LoadLevel()
        {
            // -1.5707964 radians is minus pi over two, a quarter turn applied to each of the three
            // guns.
            level.enemyGuns[0].rotation = -1.5707964f;
            level.enemyGuns[1].rotation = -1.5707964f;
            level.enemyGuns[2].rotation = -1.5707964f;
        }
    }
}
