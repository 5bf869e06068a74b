/*
 * Handles a level's exit door. It detects the player with three nested rectangles around the door,
 * opens the door's sprite animation when a player holding the key comes near, and pops up a
 * spinning button prompt when the player touches it. Update does this work only once every five
 * frames and compares this pass's range flags with the last pass's, so each effect starts on the
 * pass where the player enters a range. The animations run through the game's shared
 * interpolators, which write into interpolationState and doorOpenState for Draw to read. Activated
 * grants achievements by level index and switches the game into hard mode after the last level.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Utility;
namespace PriraRia
{
    class LockedExit
    {
        /// <summary>
        /// When true, Update gives the player the key on every processed frame, so this door
        /// behaves as already unlocked.
        /// </summary>
        public bool startUnlocked;

        public Level Level
        {
            get { return level; }
        }
        Level level;
        Texture2D door;
        Texture2D button;
        Texture2D keyboardButton;
        Vector2 tilePosition;

        private Vector2 basePosition;

        public readonly Color Color = Color.White;
        
        const float doorScale = 1.0f;
        const float maxButtonScale = 0.75f;
        public bool isTouchingPlayer = false;
        public bool wasTouchingPlayer = false;
        public bool isInButtonRange = false;
        public bool wasInButtonRange = false;
        bool isInShowingRange = false;
        bool wasInShowingRange = false;
        /// <summary>
        /// Frame counter used to stagger updates; it counts 1 to 4 between processed frames and
        /// resets to 0.
        /// </summary>
        int updater = 0;
        Vector2 origin;
        /// <summary>
        /// Button prompt progress from 0 (hidden) to 1 (full size, one full turn of rotation).
        /// </summary>
        float interpolationState = 0;
        /// <summary>
        /// Door animation frame as a float from 0 to 8; Draw floors it to pick an 84-pixel-wide
        /// frame from the door sprite sheet.
        /// </summary>
        float doorOpenState = 0;
        bool buttonShowing = false;

         public Vector2 Position
        {
            get { return basePosition; }
        }

        public Rectangle BoundingRectangle
        {
            get
            {
                // An 84 by 90 box centred on Position, matching the 42,45 draw origin.
                return new Rectangle((int)(Position.X - 42), (int)(Position.Y - 45), 84, 90);
            }
        }
         public Rectangle ButtonHidingRectangle
        {
            get
            {
                Rectangle rect = BoundingRectangle;
                // Inflate grows each side, so this is 84+2*252 = 588 wide and 90+2*270 = 630 tall;
                // the prompt stays visible until the player leaves this larger box.
                rect.Inflate(252,270);
                return rect;
            }
        }
         public Rectangle DoorOpeningRect
         {
             get
             {
                 Rectangle rect = BoundingRectangle;
                 // Results in an 884 by 390 box, wide and short: entering it with the key starts
                 // the door opening.
                 rect.Inflate(400, 150);
                 return rect;
             }
         }
        public LockedExit(Level level, Vector2 position)
        {

            this.level = level;

            this.basePosition = position;

            LoadContent();

        }
        public LockedExit(Level level, Vector2 position, bool unlocked)
        {
            startUnlocked = unlocked; 
            this.level = level;

            this.basePosition = position;

            LoadContent();

        }
        public void LoadContent()
        {
            // A random start of 0 to 4 puts each exit's processed frames at a different point in
            // the five-frame cycle.
            updater = level.random.Next(5);
            door = Level.Content.Load<Texture2D>("Sprites/Exits/door");
            button = Level.Content.Load<Texture2D>("Sprites/Buttons/Abutton");
            keyboardButton = Level.Content.Load<Texture2D>("Sprites/Keyboard/W");
            origin = new Vector2(42, 45);


        }
        public void Activated()
        {
            if (level.game.levelIndex == 2)
            {
                PlatformerGame.unlockAchievement(new StringBuilder("level_2_completed"), level.game.SteamAccess);
            }
            if (level.game.levelIndex == 6)
            {
                PlatformerGame.unlockAchievement(new StringBuilder("level_6_completed"), level.game.SteamAccess);
            }
            if (level.game.levelIndex == 11)
            {
                PlatformerGame.unlockAchievement(new StringBuilder("level_11_completed"), level.game.SteamAccess);
            }
            if (level.game.levelIndex == 15)
            {
                PlatformerGame.unlockAchievement(new StringBuilder("level_15_completed"), level.game.SteamAccess);
            }
            if (level.game.levelIndex == 20)
            {
                PlatformerGame.unlockAchievement(new StringBuilder("level_20_completed"), level.game.SteamAccess);
            }
            if (level.game.levelIndex == 23)
            {
                PlatformerGame.unlockAchievement(new StringBuilder("level_23_completed"), level.game.SteamAccess);
            }
            // The hard-mode achievement check here runs before hardMode is set below, so
            // finishing normal mode on level 24 does not also grant the hard-mode achievement.
            if (level.game.levelIndex == 24 && !level.game.hardMode)
            {
                PlatformerGame.unlockAchievement(new StringBuilder("level_24_completed"), level.game.SteamAccess);
            }
            if (level.game.levelIndex == 24 && level.game.hardMode)
            {
                PlatformerGame.unlockAchievement(new StringBuilder("hard_completed"), level.game.SteamAccess);
            }
            // Finishing level 24 in normal mode turns on hard mode and resets the level index,
            // farthest level and save point to 0 so play starts over from the first level.
            if (level.game.levelIndex == 24 && !level.game.hardMode)
            {
                level.game.hardMode = true;
                level.game.hardModeEnabled = true;
                level.game.levelIndex = 0;
                level.game.farthestLevel = 0;
                level.game.savePoint = 0;
            }
            level.reachedExit = true;
            level.game.useDoor1.Play(.7f,0, 0);
        }
        private void interpolationAnimations()
        {
           //sets the appropriate values for the open and close button animations and door opening animation
            if (isTouchingPlayer && !wasTouchingPlayer && !buttonShowing)
            {
                buttonShowing = true;
                level.game.interpolators.Create(0, 1, i =>
                {
                    interpolationState = i.Value;
                }, null);
                
                return;
            }
            // Hides the prompt only after the player leaves the larger button range, not the door
            // box. This gap keeps the prompt from flickering at the door's edge. The early returns
            // start at most one animation per call.
            if (!isInButtonRange && wasInButtonRange && buttonShowing)
            {
                buttonShowing = false;
                level.game.interpolators.Create(1, 0, i =>
                {
                    interpolationState = i.Value;
                }, null);
                return;
            }

            
        }
        
        public void Update(GameTime gameTime)
        {
            // With updater at 0 the logic runs and updater becomes 1; the next four calls step it
            // 2, 3, 4 and then back to 0, returning each time. For example, a start value of 3
            // skips two frames before the first processed one.
            if (updater > 0)
            {
                updater++;
                if (updater > 4)
                {
                    updater = 0;
                    return;
                }
                return;
            }
            updater++;
            if (startUnlocked)
            {
                level.Player.hasKey = true;
            }
            if (BoundingRectangle.Intersects(level.Player.BoundingRectangle) || BoundingRectangle.Contains(level.Player.BoundingRectangle))
            {
                isTouchingPlayer = true;
            }
            else
            {
                isTouchingPlayer = false;
            }
            
            if (DoorOpeningRect.Intersects(level.Player.BoundingRectangle) || DoorOpeningRect.Contains(level.Player.BoundingRectangle))
            {
                isInShowingRange = true;
            }
            else
            {
                isInShowingRange = false;
            }

            if (ButtonHidingRectangle.Intersects(level.Player.BoundingRectangle) || ButtonHidingRectangle.Contains(level.Player.BoundingRectangle))
            {
                isInButtonRange = true;
            }
            else
            {
                isInButtonRange = false;
            }

            
            
            interpolationAnimations();//start fading in the button if necessary
            // The door opening is edge-triggered: it fires only on the processed frame when the
            // player enters DoorOpeningRect while holding the key.
            if (level.Player.hasKey && isInShowingRange && !wasInShowingRange)
            {
                openTheDoor();
            }
            // These were-flags are updated only on processed frames, so the edges above are found
            // across five-frame steps.
            wasInShowingRange = isInShowingRange;
            
            wasInButtonRange = isInButtonRange;
             wasTouchingPlayer = isTouchingPlayer;
            
        }
        public void openTheDoor()
        {
            // A door that has started opening is never restarted, because doorOpenState stays
            // above 0 from then on.
            if (doorOpenState == 0)
            {
                tilePosition = new Vector2(Position.X / Tile.Width, Position.Y / Tile.Height);
                // If the door is more than 2 units outside the view horizontally or 1 vertically,
                // this returns without opening it; the trigger in Update fires only on entry, so
                // the door then waits until the player enters the range again.
                if (level.left > tilePosition.X + 2)
                {
                    return;
                }
                if (tilePosition.X - 2 > level.right)
                {
                    return;
                }
                if (level.top > tilePosition.Y + 1)
                {
                    return;
                }
                if (level.bottom < tilePosition.Y - 1)
                {
                    return;
                }
                level.game.playOpenDoorSound();
                // Moves from frame 0 to frame 8 over .31, which Draw shows as the door sliding
                // open.
                level.game.interpolators.Create(0, 8, .31f, i =>
                {
                    doorOpenState = i.Value;
                }, null);
            }
        }
        public void OnCollected(Player collectedBy)
        {
        }

        

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            tilePosition = new Vector2(Position.X/Tile.Width, Position.Y/Tile.Height);
                if (level.left > tilePosition.X + 2)
                {
                    return;
                }
                if (tilePosition.X - 2 > level.right)
                {
                    return;
                }
            if (level.Player.hasKey == true)
            {
                // At the end value of 8 the source rectangle starts at x 672, so the door sheet
                // needs frames 0 through 8.
                int sequence = (int)Math.Floor(doorOpenState);
                spriteBatch.Draw(door, Position + new Vector2(0, -15), new Rectangle(84 * sequence, 0, 84, 90), Color, 0f, origin, doorScale, 0, .3f);
                if (!level.game.usingKeyboard)
                {
                    // The prompt sits 90 pixels above the door and uses interpolationState for
                    // both scale (up to 0.75) and rotation, so it spins one full turn as it grows.
                    // The keyboard variant below is the same apart from its texture.
                    spriteBatch.Draw(button, Position + new Vector2(0, -90), null, Color, interpolationState * (float)Math.PI * 2, new Vector2(button.Width / 2f, button.Height / 2f), interpolationState * maxButtonScale, SpriteEffects.None, .8f);
                }
                if (level.game.usingKeyboard)
                {
                    spriteBatch.Draw(keyboardButton, Position + new Vector2(0, -90), null, Color, interpolationState * (float)Math.PI * 2, new Vector2(keyboardButton.Width / 2f, keyboardButton.Height / 2f), interpolationState * maxButtonScale, SpriteEffects.None, .8f);
                }
            }
            else if (level.Player.hasKey == false)
            {
               

                // Without the key the door is always drawn on its first, closed frame, and no
                // prompt is shown.
                spriteBatch.Draw(door, Position + new Vector2(0, -15), new Rectangle(0, 0, 84, 90), Color, 0f, origin, doorScale, 0, .3f);
                
            }
        }
    }
   
}
