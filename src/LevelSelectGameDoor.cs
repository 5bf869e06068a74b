/*
 * Represents a level-select door that sends the player into a chosen level. The constructor
 * decides from save progress whether the door is open and loads its textures. Each Update tests
 * the player against three nested rectangles, then compares this frame with the was* values from
 * the last to start interpolations that pop a button prompt in or out and swing the door open.
 * Draw shows the door's animation frame and, when open, the prompt; Activated hands the door's
 * level to the game and marks the exit reached.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;
using Utility;
using DPSF;
using EasyStorage;

namespace PriraRia
{
    class LevelSelectGameDoor
    {

        const float doorScale = 1f;

        Texture2D button;
        Texture2D keyboardButton;
        Texture2D door;
        Vector2 origin;
        /// <summary>
        /// White leaves the sprites untinted.
        /// </summary>
        public readonly Color Color = Color.White;
        const float maxButtonScale = 0.75f;
        /// <summary>
        /// Runs from 0 to 1 and drives both the prompt's spin and its size in Draw.
        /// </summary>
        float interpolationState = 0f;
        bool buttonShowing = false;
        /// <summary>
        /// Fractional frame index from 0 to 8; Draw floors it to pick the door frame.
        /// </summary>
        float doorOpenState = 0f;
        public bool isTouchingPlayer = false;
        public bool wasTouchingPlayer = false;
        public bool isInButtonRange = false;
        public bool wasInButtonRange = false;
        public bool isInShowingRange = false;
        public bool wasInShowingRange = false;
        public bool access = false;
        public bool saveGameExists;
        public bool hard;
        int levelDoor;


        protected Vector2 tilePosition;
        private Vector2 basePosition;

        public Level Level
        {
            get { return level; }
        }
        Level level;

        public Vector2 Position
        {
            get { return basePosition; }
        }
       
        /// <summary>
        /// A 70 by 84 box centred on Position: at (100, 200) it spans X 65 to 135 and Y 158 to 242.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                return new Rectangle(
                (int)(Position.X - 35),
                (int)(Position.Y - 42),
                70, 14 * 6);
            }
        }

        /// <summary>
        /// Grown by 270 on every side to 610 by 624; the prompt hides only when the player leaves
        /// this larger area, so small moves near the door do not make it flicker.
        /// </summary>
        public Rectangle ButtonHidingRectangle
        {
            get
            {
                Rectangle bound = BoundingRectangle;
                bound.Inflate(270, 270);
                return bound;
            }
        }
        
        
        /// <summary>
        /// Widened by 90 on each side only, giving 250 by 84; entering it shows the prompt.
        /// </summary>
        public Rectangle ButtonShowingRectangle
        {
            get
            {
                Rectangle bound = BoundingRectangle;
                bound.Inflate(90,0);
                return bound;
            }
        }
        


        public LevelSelectGameDoor(Level level, Vector2 position, int levelDoor, bool hard)
        {
            this.level = level;
            this.basePosition = position;
            this.levelDoor = levelDoor;
            this.hard = hard;

            // Door 999 is always open; the checks below only ever set access to true, so they
            // cannot close it.
            switch(levelDoor == 999)
            {
                case true:
                    access = true;
                    break;
            }



            // Normal doors open once farthestLevel reaches the door's number or when hard mode is
            // enabled; hard doors need both.
            switch (hard)
            {
                case false:
                    switch (level.game.farthestLevel >= levelDoor || level.game.hardModeEnabled)
                    {
                        case true:
                            access = true;
                            break;
                    }
                    break;
                case true:
                    switch (level.game.hardModeEnabled && level.game.farthestLevel >= levelDoor)
                    {
                        case true:
                            access = true;
                            break;
                    }
                    break;
            }

            LoadContent();
        }

        public void LoadContent()
        {
            door = Level.Content.Load<Texture2D>("Sprites/Exits/door");
            button = Level.Content.Load<Texture2D>("Sprites/Buttons/Abutton");
            keyboardButton = Level.Content.Load<Texture2D>("Sprites/Keyboard/W");

            // Half of an 84 by 90 door frame, so each frame is drawn centred on its position.
            origin = new Vector2(42, 45);
        }

        /// <summary>
        /// Loads the game first, then stores levelDoor minus one in levelIndex, so door 3 leaves it
        /// at 2, and sets reachedExit.
        /// </summary>
        public void Activated()
        {
            level.game.LoadGame();
            level.game.useDoor1.Play(0.7f, 0, 0);

            level.game.levelIndex = levelDoor;
            level.game.levelIndex--;
            level.game.hardMode = hard;

            level.reachedExit = true;
        }

        /// <summary>
        /// Runs only for open doors. The prompt appears on the frame the player enters the showing
        /// range; the door also opens, with a sound, but only while doorOpenState is still 0, and
        /// nothing here resets it, so it opens once. The prompt hides only on the frame the player
        /// leaves the larger hiding range, and that test is made only when the show test fails.
        /// </summary>
        void interpolationAnimations()
        {
            switch (access)
            {
                case true:


                    switch (isInShowingRange && wasInShowingRange == false && buttonShowing == false)
                    {
                        case true:
                            buttonShowing = true;
                            level.game.interpolators.Create(0f, 1f, i =>
                            {
                                interpolationState = i.Value;
                            },
                            null);
                            switch (doorOpenState == 0f)
                            {
                                case true:
                                    level.game.playOpenDoorSound();

                                    level.game.interpolators.Create(0f, 8f, 0.31f, i =>
                                    {
                                        doorOpenState = i.Value;
                                    },
                                    null);
                                    break;
                            }
                            break;
                        case false:
                            switch (isInButtonRange == false 
                                && wasInButtonRange == true 
                                && buttonShowing == true)
                            {
                                case true:
                                    buttonShowing = false;
                                    level.game.interpolators.Create(1f, 0f, i =>
                                    {
                                        interpolationState = i.Value;
                                    },
                                    null);
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }

        
        public void Update(GameTime gameTime)
        {
            // Tile coordinates of the door, compared with the level's tile bounds below.
            tilePosition= new Vector2(basePosition.X /Tile.Width , basePosition.Y /Tile.Height);

            #region Rectangle Checks
            // Skips all work when the door lies more than a tile outside those bounds; the was*
            // values are then left from the last processed frame.
            switch (level.left - 1 > tilePosition.X) { case true: return; }
            switch (tilePosition.X > level.right + 1) { case true: return; }
            switch (level.top > tilePosition.Y + 1) { case true: return; }
            switch (level.bottom < tilePosition.Y - 1) { case true: return; }
            #endregion

            // Overlap or full containment both count as touching.
            switch (BoundingRectangle.Intersects(Level.Player.BoundingRectangle) || BoundingRectangle.Contains(Level.Player.BoundingRectangle))
            {
                case true:
                    isTouchingPlayer = true;
                    break;
                case false:
                    isTouchingPlayer = false;
                    break;
            }
            

            switch (ButtonShowingRectangle.Intersects(Level.Player.BoundingRectangle) || ButtonShowingRectangle.Contains(Level.Player.BoundingRectangle))
            {
                case true:
                    isInShowingRange = true;
                    break;
                case false:
                    isInShowingRange = false;
                    break;
            }
            switch (ButtonHidingRectangle.Intersects(Level.Player.BoundingRectangle) || ButtonHidingRectangle.Contains(Level.Player.BoundingRectangle))
            {
                case true:
                    isInButtonRange = true;
                    break;
                case false:
                    isInButtonRange = false;
                    break;
            }

            // Must run before the was* copies below, since it detects changes by comparing current
            // and previous values.
            interpolationAnimations();

            wasInShowingRange = isInShowingRange;
            wasInButtonRange = isInButtonRange;
            wasTouchingPlayer = isTouchingPlayer;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Same off-screen culling as Update.
            tilePosition = new Vector2(basePosition.X / Tile.Width, basePosition.Y / Tile.Height);

            #region Rectangle Checks
            switch (level.left - 1 > tilePosition.X) { case true: return; }
            switch (tilePosition.X > level.right + 1) { case true: return; }
            switch (level.top > tilePosition.Y + 1) { case true: return; }
            switch (level.bottom < tilePosition.Y - 1) { case true: return; }
            #endregion
            
            switch (access)
            {
                case true:
                    // Frames sit side by side, 84 pixels wide; a doorOpenState of 3.7 gives frame
                    // 3 and a source X of 252.
                    int frame = (int)System.Math.Floor(doorOpenState);
                    
                    spriteBatch.Draw(door, Position + new Vector2(0,-15), new Rectangle(84 * frame, 0, 84, 90), Color, 0, origin, doorScale, SpriteEffects.None, 0.3f);


                    // The gamepad or keyboard prompt is drawn above the door, spinning one full
                    // turn and growing to 0.75 scale as interpolationState goes from 0 to 1; at 0
                    // its scale is 0, so it is not seen.
                    switch (level.game.usingKeyboard == false)
                    {
                        case true:
                            spriteBatch.Draw(
                                button, Position + new Vector2(0f, -90f), null, Color, interpolationState * MathHelper.Pi * 2f, new Vector2(button.Width / 2f, button.Height / 2f), interpolationState * maxButtonScale, SpriteEffects.None, 0.8f);
                            break;
                    }

                    switch (level.game.usingKeyboard)
                    {
                        case true:
                            spriteBatch.Draw(
                                keyboardButton, Position + new Vector2(0f, -90f), null, Color, interpolationState * MathHelper.Pi * 2f, new Vector2(keyboardButton.Width / 2f, keyboardButton.Height / 2f), interpolationState * maxButtonScale, SpriteEffects.None, 0.8f);

                                

                            break;
                    }
                    break;
                case false:
                    // Locked doors always show the first frame and no prompt.
                    spriteBatch.Draw(door, Position + new Vector2(0, -15), new Rectangle(0, 0, 84, 90), Color, 0, origin, doorScale, SpriteEffects.None, 0.3f);
                    break;
            }
        }
    }
}
