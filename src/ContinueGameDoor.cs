/*
 * Implements a door that lets the player resume a saved game. Without a save it stays drawn shut;
 * with one, it swings open and shows a spinning prompt button as the player approaches. The
 * constructor checks the save device for the game's file and loads the textures. Each Update tests
 * the player's rectangle against three areas around the door, and interpolationAnimations compares
 * this frame's flags with last frame's so animations start only on entering or leaving. Draw reads
 * the animated values to pick a door frame and the button's spin and size, and Activated loads the
 * save and marks the level's exit as reached.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Utility;

namespace PriraRia
{
    class ContinueGameDoor
    {
        const float doorScale = 1.0f;
        const float maxButtonScale = 0.75f;

        Texture2D button;
        Texture2D keyboardButton;
        Texture2D door;

        Level level;
        public Level Level
        {
            get { return level; }
        }

        // Physics state
        Vector2 basePosition;
        Vector2 origin;
        public Vector2 Position
        {
            get { return basePosition; }
        }

        public Rectangle BoundingRectangle
        {
            get
            {
                // The rectangle is 90 by 84, centred on Position; for example, Position (200,300)
                // gives (155,258,90,84).
                return new Rectangle(
                   (int)(Position.X - 45f),
                   (int)(Position.Y - 42f),
                   90,
                   84);
            }
        }

        public Rectangle ButtonHidingRectangle
        {
            get
            {
                var rect = BoundingRectangle;
                // Inflate adds 270 to every side, giving a 630 by 624 area; the button hides only
                // after the player leaves this larger area, so moving near the showing strip does
                // not toggle it.
                rect.Inflate(270, 270);
                return rect;
            }
        }

        public Rectangle ButtonShowingRectangle
        {
            get
            {
                var rect = BoundingRectangle;
                // Widens by 90 on the left and right only, to 270 by 84, so the button appears
                // only when the player is level with the door and close by.
                rect.Inflate(90, 0);
                return rect;
            }
        }


        public readonly Color Color = Color.White;
        /// <summary>
        /// Animated from 0 to 1 when shown and from 1 to 0 when hidden; Draw uses it both as the
        /// fraction of maxButtonScale and as the number of full turns of rotation.
        /// </summary>
        float interpolationState = 0f;

        bool buttonShowing = false;

        /// <summary>
        /// Runs from 0 to 8, and Draw floors it to choose the sprite column; no code here sets it
        /// back to 0.
        /// </summary>
        float doorOpenState = 0f;

        public bool isTouchingPlayer;
        public bool wasTouchingPlayer;

        public bool isInButtonRange;
        public bool wasInButtonRange;

        public bool isInShowingRange;
        public bool wasInShowingRange;

        public bool saveGameExists;

        public ContinueGameDoor(Level level, Vector2 position)
        {
            this.level = level;
            this.basePosition = position;

            // saveGameExists is decided once here, so a save written after construction is not
            // seen by this door.
            if (Global.SaveDevice != null && Global.SaveDevice.FileExists("gravity", level.game.fileName))
            {
                saveGameExists = true;
            }

            LoadContent();
        }

        public void LoadContent()
        {
            door = Level.Content.Load<Texture2D>("Sprites/Exits/door");
            button = Level.Content.Load<Texture2D>("Sprites/Buttons/Abutton");
            keyboardButton = Level.Content.Load<Texture2D>("Sprites/Keyboard/W");
            // The origin sits near the middle of the 84 by 90 frame, so the door is drawn centred
            // on Position, shifted 15 up.
            origin = new Vector2(42, 45);
        }

        public void Activated()
        {
            if (!saveGameExists)
                return;

            level.game.useDoor1.Play(0.7f, 0f, 0f);

            level.game.LoadGame();

            // The decrement follows LoadGame, so it adjusts whatever index the load left.
            level.game.levelIndex -= 1;

            level.reachedExit = true;

            level.game.continueGame = true;
        }

        private void interpolationAnimations()
        {
            // Edge trigger: only the frame on which the player enters the showing area starts
            // animations, and staying inside does nothing more.
            if (isInShowingRange && !wasInShowingRange)
            {
                if (!buttonShowing && saveGameExists)
                {
                    buttonShowing = true;
                    level.game.interpolators.Create(0, 1, delegate(Interpolator i)
                    {
                        interpolationState = i.Value;
                    });

                    // door opening
                    if (doorOpenState == 0f)
                    {
                        // The check on 0 means the opening sound and animation start only once.
                        level.game.playOpenDoorSound();
                        level.game.interpolators.Create(0, 8, .31f, delegate(Interpolator i)
                        {
                            doorOpenState = i.Value;
                        });
                    }
                }
            }
            else if (!isInButtonRange && wasInButtonRange)
            {
                // The button hides only when the player leaves the wider hiding area; leaving just
                // the showing strip keeps it visible.
                if (buttonShowing)
                {
                    buttonShowing = false;
                    level.game.interpolators.Create(1, 0, delegate(Interpolator i)
                    {
                        interpolationState = i.Value;
                    });
                }
            }
        }

        public void Update(GameTime gameTime)
        {
            // Check if player within door range
            if (BoundingRectangle.Intersects(level.Player.BoundingRectangle) || BoundingRectangle.Contains(level.Player.BoundingRectangle))
            {
                isTouchingPlayer = true;
            }
            else
            {
                isTouchingPlayer = false;
            }

            // Check if in button showing range
            if (ButtonShowingRectangle.Intersects(level.Player.BoundingRectangle) || ButtonShowingRectangle.Contains(level.Player.BoundingRectangle))
            {
                isInShowingRange = true;
            }
            else
            {
                isInShowingRange = false;
            }

            // Check if in button hiding range
            if (ButtonHidingRectangle.Intersects(level.Player.BoundingRectangle) || ButtonHidingRectangle.Contains(level.Player.BoundingRectangle))
            {
                isInButtonRange = true;
            }
            else
            {
                isInButtonRange = false;
            }

            // Runs after all three flags are refreshed and before they are copied, so it compares
            // this frame with the last.
            interpolationAnimations();

            // Copying the flags last keeps the edge detection correct on the next frame.
            wasInShowingRange = isInShowingRange;
            wasInButtonRange = isInButtonRange;
            wasTouchingPlayer = isTouchingPlayer;
        }

        /// <summary>
        /// Draws the exit.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (saveGameExists)
            {
                // For example, doorOpenState 3.7 gives frame 3, a source rectangle starting at x
                // 252.
                var frame = (int)Math.Floor(doorOpenState);
                spriteBatch.Draw(door, Position + new Vector2(0, -15), new Rectangle(84 * frame, 0, 84, 90), Color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.3f);

                // Exactly one prompt is drawn, chosen by usingKeyboard; as interpolationState goes
                // from 0 to 1, the button turns once through 2π while growing to 0.75 scale.
                if (!level.game.usingKeyboard)
                    spriteBatch.Draw(button, Position + new Vector2(0, -90), null, Color, interpolationState * MathHelper.Pi * 2, new Vector2(button.Width / 2f, button.Height / 2f), interpolationState * maxButtonScale, SpriteEffects.None, 0.8f);

                if (level.game.usingKeyboard)
                    spriteBatch.Draw(keyboardButton, Position + new Vector2(0, -90), null, Color, interpolationState * MathHelper.Pi * 2, new Vector2(keyboardButton.Width / 2f, keyboardButton.Height / 2f), interpolationState * maxButtonScale, SpriteEffects.None, 0.8f);
            }
            else
            {
                // Without a save, column 0 is always drawn and no prompt appears.
                spriteBatch.Draw(door, Position + new Vector2(0, -15), new Rectangle(0, 0, 84, 90), Color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.3f);
            }
        }
    }
}
