/*
 * Runs the door the player uses to start a new game. Each Update tests the player's box against
 * three rectangles around the door. It then compares this frame's flags with last frame's to start
 * interpolators that show or hide a prompt button and open the door. Draw picks the door frame
 * from doorOpenState and scales and spins the gamepad or keyboard prompt by interpolationState.
 * Activated opens a confirmation screen when a save was found at construction, and otherwise plays
 * a sound and marks the exit as reached.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace PriraRia
{
	class StartNewGameDoor
	{
		public Level Level
		{
			get { return level; }
		}


		// Physical structure of the door in the level.
		public Vector2 Position
		{
			get { return basePosition; }
		}

		// Get the bounds of the door
		public Rectangle BoundingRectangle
		{
			get
			{
				// An 84x90 box centred on Position, so Position (100,200) gives a box from
				// (58,155) to (142,245).
				return new Rectangle(
					(int)(Position.X - 42),
					(int)(Position.Y - 45),
					84,
					90);
			}
		}

		public Rectangle ButtonHidingRectangle
		{
			get
			{
				Rectangle rectangle = BoundingRectangle;
				// Inflate adds 270 to each side, giving a 624x630 box. The button hides only after
				// the player leaves this larger area, so small moves near the edge don't flicker
				// it.
				rectangle.Inflate(3 * 90, 3 * 90);
				return rectangle;
			}
		}

		public Rectangle ButtonShowingRectangle
		{
			get
			{
				Rectangle rectangle = BoundingRectangle;
				// This widens the box by 84 on the left and right only, giving 252x90.
				rectangle.Inflate(84, 0);
				return rectangle;
			}
		}

		private Level level;

		private Texture2D button;
		private Texture2D keyboardButton;
		private Texture2D door;

		private Vector2 origin;

		public readonly Color Color = Color.White;

		private Vector2 basePosition;

		private const float doorScale = 1.0f;

		private float interpolationState = 0f;

		const float maxButtonScale = 0.75f;

		bool buttonShowing = false;

		public bool isTouchingPlayer = false;
		public bool wasTouchingPlayer = false;

		public bool isInButtonRange = false;
		public bool wasInButtonRange = false;

		public bool isInShowingRange = false;
		public bool wasInShowingRange = false;


		/// <summary>
		/// Constructs a new start-new-game door.
		/// </summary>
		public StartNewGameDoor(Level level, Vector2 position)
		{
			this.level = level;

			this.basePosition = position;

			// The save file is checked only here, so a save written after the door is built is not
			// seen.
			if (Global.SaveDevice != null)
				if (Global.SaveDevice.FileExists("gravity", level.game.fileName))
					saveGameExists = true;

			LoadContent();
		}


		/// <summary>
		/// Loads the door and button sprites.
		/// </summary>
		public void LoadContent()
		{
			//load the door sprite
			door = Level.Content.Load<Texture2D>("Sprites/Exits/door");

			button = Level.Content.Load<Texture2D>("Sprites/Buttons/Abutton");
			keyboardButton = Level.Content.Load<Texture2D>("Sprites/Keyboard/W");

			// This is the centre of one 84x90 frame of the door sheet.
			origin = new Vector2(42, 45);
		}

		float doorOpenState = 0;

		bool saveGameExists = false;

		public void Activated()
		{
			// With a save present, the level is not ended here and the menu's confirmation screen
			// takes over.
			if (saveGameExists)
			{
				level.levelZeroMessageFade = 0.01f;
				level.menu.showAreYouSureScreen(true);
				return;
			}

			level.game.useDoor1.Play(0.7f, 0, 0);

			level.reachedExit = true;
		}

		private void interpolationAnimations()
		{
			//door
			if (isInShowingRange && !wasInShowingRange && !buttonShowing)
			{
				buttonShowing = true;

				//Show Interpolation
				level.game.interpolators.Create(0f, 1f, (i) =>
				{
					interpolationState = i.Value;
				});

				// doorOpenState is only set by the interpolator below and never goes back to 0, so
				// the door opens and plays its sound just once.
				if (doorOpenState == 0)
				{
					level.game.playOpenDoorSound();

					//Door Opening Interpolation
					level.game.interpolators.Create(0, 8, 0.31f, (i) =>
					{
						doorOpenState = i.Value;
					});
				}
			}
			else if (!isInButtonRange && wasInButtonRange)
			{
				if (buttonShowing)
				{
					buttonShowing = false;
					//Hide Interpolation
					level.game.interpolators.Create(1f, 0, (i) =>
					{
						interpolationState = i.Value;
					});

				}
			}
		}

		/// <summary>
		/// Updates the door.
		/// </summary>
		public void Update(GameTime gameTime)
		{
			if (BoundingRectangle.Intersects(Level.Player.BoundingRectangle) || BoundingRectangle.Contains(level.Player.BoundingRectangle))
				isTouchingPlayer = true;
			else isTouchingPlayer = false;

			if (ButtonShowingRectangle.Intersects(Level.Player.BoundingRectangle) || ButtonShowingRectangle.Contains(level.Player.BoundingRectangle))
				isInShowingRange = true;
			else isInShowingRange = false;

			if (ButtonHidingRectangle.Intersects(Level.Player.BoundingRectangle) || ButtonHidingRectangle.Contains(level.Player.BoundingRectangle))
				isInButtonRange = true;
			else isInButtonRange = false;

			interpolationAnimations();

			// The previous-frame flags are stored after interpolationAnimations so its edge tests
			// compare this frame with the last one.
			wasInShowingRange = isInShowingRange;
			wasInButtonRange = isInButtonRange;
			wasTouchingPlayer = isTouchingPlayer;
		}

		/// <summary>
		/// Draw the door.
		/// </summary>
		public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
		{
			// Flooring picks a column of the sheet, so a doorOpenState of 3.7 gives frame 3 at
			// source X 252.
			int state = (int)Math.Floor(doorOpenState);

			spriteBatch.Draw(door, Position + new Vector2(0, -15), new Rectangle(state * 84, 0, 84, 90), Color, 0f, origin, doorScale, SpriteEffects.None, 0.3f);

			// As interpolationState goes from 0 to 1, the prompt grows from scale 0 to 0.75 and
			// turns one full circle, so at 0 it is not visible.
			if (!level.game.usingKeyboard)	spriteBatch.Draw(button, Position + new Vector2(0, -90), null, Color, interpolationState * MathHelper.Pi * 2f, new Vector2(button.Width / 2f, button.Height / 2f), interpolationState * maxButtonScale, SpriteEffects.None, 0.8f);
			if(level.game.usingKeyboard)	spriteBatch.Draw(keyboardButton, Position + new Vector2(0, -90), null, Color, interpolationState * MathHelper.Pi * 2f, new Vector2(keyboardButton.Width / 2f, keyboardButton.Height / 2f), interpolationState * maxButtonScale, SpriteEffects.None, 0.8f);
		}
	}
}
