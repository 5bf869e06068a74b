using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
	/// <summary>
	/// Controls playback of an Animation.
	/// </summary>
	struct AnimationPlayer
	{
		#region Fields


		public float rotation;

		private const float MaxMoveSpeed = 200.0f;
        private const float antiGravSuitScale = 0.95f;

		private bool running;

		/// <summary>
		/// The current animation being played.
		/// </summary>
		private Animation animation;
		private float alteredFrameTime;

		/// <summary>
		/// The index of the current frame in the animation.
		/// </summary>
		public int frameIndex;

		private float playerScale;

		/// <summary>
		/// The amount of time in seconds that the current frame has been shown for.
		/// </summary>
		public float time;

		private bool backwards;
		
		#endregion

		#region Properties



		/// <summary>
		/// Gets the current animation.
		/// </summary>
		public Animation Animation
		{
			get { return animation; }
		}

		/// <summary>
		/// Gets the index of the current frame in the animation.
		/// </summary>
		public int FrameIndex
		{
			get { return frameIndex; }
		}

		/// <summary>
		/// Gets the position in the texture which represents the center of the bottom of the sprite.
		/// </summary>
		public Vector2 Origin
		{
			get { return new Vector2(Animation.FrameWidth / 2.0f, Animation.FrameHeight); }
		}

		public Vector2 origin;
		#endregion

		#region Methods

		public int PlayRunAnimation(Animation animation, int runFrame, bool backwards)
		{
			running = true;
			this.backwards = backwards;
			if (this.Animation == animation)
			{
				runFrame = this.frameIndex;
				return runFrame;
			}

			this.animation = animation;
			this.frameIndex = runFrame;
			
			this.time = 0.0f;

			return runFrame;
		}

		/// <summary>
		/// Begins or continues playback of an animation.
		/// </summary>
		public void PlayAnimation(Animation animation)
		{
			running = false;
			backwards = false;
			// If this animation is already running, do not restart it.
			if (this.Animation == animation)
				return;

			// Start the new animation.
			this.animation = animation;
			this.frameIndex = 0;
			this.time = 0.0f;
		}

		/// <summary>
		/// Advances the time position and draws the current frame of the animation.
		/// </summary>
		public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects, Level level, int creatureType)
		{
			playerScale = level.Player.playerScale;

            if (Animation == null)
                return;

            // Process passing time.
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (creatureType == (int)CreatureType.player)
            {
                if (running)
                {
                    alteredFrameTime = Animation.FrameTime;
                    alteredFrameTime *= 1 / Math.Abs(level.Player.Velocity.X / MaxMoveSpeed);
                    if (alteredFrameTime > 0.18f)
                        alteredFrameTime = 0.18f;
                }
                else
                {
                    alteredFrameTime = Animation.FrameTime;
                }

                while (time > alteredFrameTime)
                {

                    time -= alteredFrameTime;
                    if (backwards == true)
                    {
                        frameIndex--;
                        if (frameIndex < 0)
                            frameIndex = Animation.FrameCount - 1;
                    }
                    else
                    {
                        // Advance the frame index; looping or clamping as appropriate.

                        if (Animation.IsLooping)
                        {
                            frameIndex++;
                            if (frameIndex >= Animation.FrameCount)
                                frameIndex = 0;
                        }
                        else
                        {
                            // When the animation is not looping, we clamp the frame, 
                            // in other words go only until the last frame and wait there
                            frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                        }
                    }
                }

                // Calculate the source rectangle of the current frame.
                Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);

                // Draw the current frame.
                if (Animation.Texture == level.Player.jumpTex)
                    spriteBatch.Draw(Animation.Texture, position + new Vector2(0, 4), source, Color.White, 0.0f, Origin, playerScale, spriteEffects, 0.8799f);
                else
                    spriteBatch.Draw(Animation.Texture, position, source, Color.White, 0.0f, Origin, playerScale, spriteEffects, 0.8799f);
                spriteBatch.Draw(level.Player.antiGravSuitSprite, level.Player.Position - new Vector2(level.Player.antiGravSuitSprite.Width / 2 * playerScale + 2, level.Player.antiGravSuitSprite.Height * playerScale - 7) + new Vector2(0, 8), null, new Color(255, 255, 255, 0.557f * level.Player.antiSuitScale), 0.0f, new Vector2(level.Player.antiGravSuitSprite.Width / 2 * .55f, level.Player.antiGravSuitSprite.Height / 2 * .88f), antiGravSuitScale, SpriteEffects.None, .9f);
            }
            else if (creatureType == (int)CreatureType.gun)
            {
                while (time > Animation.FrameTime)
                {
                    time -= Animation.FrameTime;

                    // Advance the frame index; looping or clamping as appropriate.
                    if (Animation.IsLooping)
                    {
                        frameIndex++;
                        if (frameIndex >= 2)
                            frameIndex = 0;
                    }
                    else
                    {
                        // When the animation is not looping, we clamp the frame, in other words go only until the last frame and wait there.
                        frameIndex = Math.Min(frameIndex + 1, 2);
                    }
                }

                //Calculate the source rectangle of the current frame.
                Rectangle sourceR = new Rectangle(FrameIndex * 150, 0, 150, Animation.Texture.Height);

                //Draw the current frame.
                spriteBatch.Draw(Animation.Texture, position, sourceR, Color.White, rotation, origin, 1f, spriteEffects, 0.892f);
            }
            else
            {
                while (time > Animation.FrameTime)
                {
                    time -= Animation.FrameTime;

                    // Advance the frame index; looping or clamping as appropriate.
                    if (Animation.IsLooping)
                    {
                        frameIndex++;
                        if (frameIndex >= 8)
                            frameIndex = 0;
                    }
                    else
                    {
                        // When the animation is not looping, we clamp the frame, in other words go only until the last frame and wait there.
                        frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                    }
                }

                //Calculate the source rectangle of the current frame.
                Rectangle sourceR = new Rectangle(FrameIndex * 150, 0, 150, Animation.Texture.Height);

                //Draw the current frame.
                spriteBatch.Draw(Animation.Texture, position, sourceR, Color.White, rotation, origin, 1f, spriteEffects, 0.891f);
            }

		}
		#endregion
	}
}
