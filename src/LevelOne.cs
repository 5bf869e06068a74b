/*
 * Runs the first level's tutorial from the player's horizontal position alone. Each time X first
 * reaches a fixed threshold, one block runs a single time, guarded by its own flag. These blocks
 * show or hide a hint, grant an ability, start a 0-to-1 fade for that ability's control icons, or
 * raise the save checkpoint. setMessages picks the hint text from hard mode and the input device.
 * Update calls it again whenever the device changes, so later hints match the current controls.
 */
using Microsoft.Xna.Framework;

namespace PriraRia
{
    /// <summary>
    /// A user-defined class that takes care of level events.
    /// </summary>
    class LevelOne : LevelEvents
    {
        bool introDone = false;
        /// <summary>
        /// Each flag becomes true the first frame its threshold is crossed and is never reset, so
        /// its block fires once per LevelOne instance. The numbers do not follow X order: flag 11
        /// belongs to 2048, which lies between flags 3 and 4.
        /// </summary>
        bool distanceTrigger1 = false;
        bool distanceTrigger2 = false;
        bool distanceTrigger3 = false;
        bool distanceTrigger4 = false;
        bool distanceTrigger5 = false;
        bool distanceTrigger6 = false;
        bool distanceTrigger7 = false;
        bool distanceTrigger8 = false;
        bool distanceTrigger9 = false;
        bool distanceTrigger10 = false;
        bool distanceTrigger11 = false;
        bool distanceTrigger12 = false;
        bool distanceTrigger13 = false;
        bool gravSinkReady = false;
        bool alreadyTried = false;
        bool gotDoubleJump = false;
        bool playerStuckCheck = false;

        // Messages
        string message1 = "Press A to multi-jump.  " +
            "\nYour jetpack reloads in mid-air so you can jump repeatedly.";
        /// <summary>
        /// All five hint positions hold the same value and are passed unchanged to showMessage.
        /// </summary>
        Vector2 messagePosition1 = new Vector2(-420, 100);
        string message2 = "Aim with the right joystick.  " +
            "\nHold the right trigger to fire.  " +
            "\nRelease to create a grav-well.";
        Vector2 messagePosition2 = new Vector2(-420, 100);
        string message3 = "Anti-wells repel objects.  " +
            "\nHold the left trigger to fire. " +
            "\nJump on top of it to launch yourself.";
        Vector2 messagePosition3 = new Vector2(-420, 100);
        string message3b = "You can use anti-wells to " +
            "\"priraria\".  " +
            "\nYou can maintain a grav-well and an anti-well simultaneously.";
        Vector2 messagePosition3b = new Vector2(-420, 100);
        string message4 = "\nHold X or tap B activate your Gravity Shield.";
        Vector2 messagePosition4 = new Vector2(-420, 100);


        /// <summary>
        /// Cached copy of the game's input-device flag, compared every frame to detect a switch.
        /// </summary>
        bool usingKeyboardLocal = false;


        public LevelOne(Level level)
            : base(level)
        {

            // Must be read before setMessages, because setMessages branches on this field; the
            // initial message strings above are always overwritten here.
            usingKeyboardLocal = level.game.usingKeyboard;
            setMessages();

            
        }

        /// <summary>
        /// Hard mode takes priority over the input device. Its branch blanks the last three hints,
        /// so the later showMessage calls pass no tutorial text.
        /// </summary>
        private void setMessages()
        {
            if (level.game.hardMode)
            {
                message1 = "Welcome to hard mode.  " +
                    "\nHard mode is a different game.  " +
                    "\nA much, much harder game.";

                message2 = "You have no anti-wells.  " +
                    "\nAll enemies are gravity sensitive.  " +
                    "\nThere are other changes that you can figure out for yourself.  " +
                    "\nIf you can get that far.  " +
                    "\nGood Luck";

                message3 = "";

                message3b = "";

                message4 = "";
            }
            else if (!usingKeyboardLocal)
            {
                message1 = "Press A to multi-jump.  " +
                    "\nYour jetpack reloads in mid-air so you can jump repeatedly.";

                message2 = "AIM with the right joystick.  " +
                    "\nHOLD DOWN the right trigger to fire.  " +
                    "\nRELEASE the right trigger to create a grav-well.";

                message3 = "Anti-wells repel objects.  " +
                    "\nHold the left trigger to fire. " +
                    "\nJump on top of it to launch yourself.";

                message3b = "You can use anti-wells to " +
                    "\"priraria\".  " +
                    "\nYou can maintain a grav-well and an anti-well simultaneously.";

                message4 = "\nHold X or tap B activate your Gravity Shield.";
            }
            else
            {
                message1 = "Press W or Spacebar to multi-jump.  " +
                    "\nYour jetpack reloads in mid-air so you can jump repeatedly.";

                message2 = "AIM with the mouse.  " +
                    "\nHOLD DOWN the left mouse button to fire.  " +
                    "\nRELEASE the left mouse button to create a grav-well.";

                message3 = "Anti-wells repel objects.  " +
                    "\nHold the right mouse button to fire. " +
                    "\nJump on top of it to launch yourself.";

                message3b = "You can use anti-wells to " +
                    "\"priraria\".  " +
                    "\nYou can maintain a grav-well and an anti-well simultaneously.";

                message4 = "\nHold Shift or tap S to activate your Gravity Shield.";
            }
        }

        private void checkUsingKeyboard()
        {
            // Text is rebuilt only on a change. A hint already passed to showMessage keeps its old
            // string, since reassigning the field does not alter the string passed earlier.
            if (usingKeyboardLocal != level.game.usingKeyboard)
            {
                // input device changed so set messages appropriately
                usingKeyboardLocal = level.game.usingKeyboard;

                setMessages();
            }
        }

        /// <summary>
        /// Every check below runs on every frame, in source order. If the player first appears far
        /// right, several blocks fire in the same frame. For example, starting at X=3136 fires the
        /// 512, 1216, 1344, 2048, 2432, 3072 and 3136 blocks at once.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //check input device
            checkUsingKeyboard();

            // when the player reaches X, a message will display and then fade out.

            // Nothing in the first 512 pixels.
            if (level.Player.Position.X >= 512 && !distanceTrigger1)
            {

                distanceTrigger1 = true;
                // A hint shows only if the crossing is seen within 128 pixels of the threshold.
                // Seen at X=600, message1 appears; seen first at X=700, the flag is still set but
                // no text is shown.
                if (level.Player.Position.X <= 640)
                    level.game.showMessage(message1, messagePosition1);
            }
            // Jump Message
            if (level.Player.Position.X >= 1216 && !distanceTrigger2)
            {
                distanceTrigger2 = true;
                level.game.hideMessage();
            }
            // Grav well Message
            if (level.Player.Position.X >= 1344 && !distanceTrigger3)
            {
                // In hard mode the icons stay hidden and the rocket ability is not granted. The
                // fade below still starts.
                if (!level.game.hardMode)
                {
                    level.game.hideGravCtrls = false;  // show grav controls
                    level.Player.hasGravRockets = true;
                }
                
                distanceTrigger3 = true;

                // slowly fade in the arrow buttons on the training wheels control display

                level.game.interpolators.Create(
                    0,                                      // start value
                    1,                                      // end value
                    (a) => { level.gravFade = a.Value; },   // transform method
                    null);                                  // initialization method

                // The level.gravFade interpolator above runs regardless of this window, so the
                // icons fade in even when the hint is skipped.
                if (level.Player.Position.X <= 1472)
                    level.game.showMessage(message2, messagePosition2);
            }
            // Hides whatever hint is on screen, normally message2 from 1344 or its repeat from
            // 2048.
            if (level.Player.Position.X >= 2432 && !distanceTrigger4)
            {
                distanceTrigger4 = true;
                level.game.hideMessage();
            }
            //Anti-Wells message.
            if (level.Player.Position.X >= 3072 && !distanceTrigger5)
            {
                if (!level.game.hardMode)
                {
                    level.game.hideAntiCtrls = false;  // show anti controls
                    level.Player.hasAntiRockets = true;
                }
                distanceTrigger5 = true;

                // Drives level.antiFade from 0 to 1, mirroring the grav-well fade.
                level.game.interpolators.Create(
                    0,
                    1,
                    (a) => { level.antiFade = a.Value; },
                    null);

                if (level.Player.Position.X <= 3200)
                    level.game.showMessage(message3, messagePosition3);
            }



            //hide the anti-well message, and reveal the anti-well description.
            if (level.Player.Position.X >= 3904 && !distanceTrigger6)
            {
                // Hides the anti-well hint. The same 128-pixel window rule applies to the
                // follow-up shown at 4032.
                distanceTrigger6 = true;

                level.game.hideMessage();
            }
            if (level.Player.Position.X >= 4032 && !distanceTrigger9)
            {
                distanceTrigger9 = true;
                // Shown only between 4032 and 4160; the 4288 block hides it again.
                if (level.Player.Position.X <= 4160)
                    level.game.showMessage(message3b, messagePosition3b);
            }
            if (level.Player.Position.X >= 4288 && !distanceTrigger10)
            {
                distanceTrigger10 = true;
                level.game.hideMessage();
            }


            //Gravity Shield message.
            if (level.Player.Position.X >= 4864 && !distanceTrigger7)
            {
                if (!level.game.hardMode)
                {
                    // Unlocks the gravity shield the same way the two rocket abilities are
                    // unlocked.
                    level.game.hideSuitCtrls = false;   // show suit controls
                    level.Player.hasWellImmunity = true;
                }
                distanceTrigger7 = true;

                // Drives level.suitFade from 0 to 1 for the shield icons.
                level.game.interpolators.Create(
                    0,
                    1,
                    (a) => { level.suitFade = a.Value; },
                    null);

                if (level.Player.Position.X <= 4992)
                    level.game.showMessage(message4, messagePosition4);
            }
            //Hide the Gravity Shield message.
            if (level.Player.Position.X >= 5312 && !distanceTrigger8)
            {
                // Last hint event of the level; later blocks only move checkpoints.
                distanceTrigger8 = true;

                level.game.hideMessage();
            }


            if (level.Player.Position.X >= 2048 && !distanceTrigger11)
            {
                // The checkpoint is only ever raised, so reaching 2048 after a checkpoint of 2 or
                // 3 leaves that higher value. message2 is shown again only when level.messageFade
                // is exactly 0. This covers a player who passed 1344 beyond 1472 and so never saw
                // it.
                distanceTrigger11 = true;
                
                // first savepoint
                if (level.game.savePoint < 1)
                    level.game.savePoint = 1;
                
                // don't clutter screen
                if (level.messageFade == 0)
                    level.game.showMessage(message2, messagePosition2);
                
            }

            if (level.Player.Position.X >= 3136 && !distanceTrigger12)
            {
                // Same raise-only rule; 3136 lies just past the anti-well unlock at 3072.
                distanceTrigger12 = true;
                
                // second savepoint
                if (level.game.savePoint < 2)
                    level.game.savePoint = 2;
            }

            if (level.Player.Position.X >= 4096 && !distanceTrigger13)
            {
                // Third and last checkpoint; it lies between the 4032 hint and its hide at 4288.
                distanceTrigger13 = true;
                
                // third savepoint
                if (level.game.savePoint < 3)
                    level.game.savePoint = 3;
            }
                
        }

        /// <summary>
        /// Does nothing; all of this level's behaviour runs from Update.
        /// </summary>
        public override void LoadLevel()
        {
        }
    }
}
