#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace PriraRia
{
    /// <summary>
    /// An item that grants the player a double jump when collected.
    /// </summary>
    class DoubleJump : BaseItem
	{

		float bounce;
		
        /// <summary>
        /// Constructs a new double jump item.
        /// </summary>
        public DoubleJump( Level level, Vector2 position ) : base (level, position)
		{
			LoadContent();
        }

		public void LoadContent()
		{

			// Load the item texture.
			texture = level.Content.Load<Texture2D>( "Sprites/Button/buttonPressedSmall" );
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

			// Load the collected sound.
			collectedSound = level.Content.Load<SoundEffect>( "Sounds/GemCollected" );

		}

        public override void OnItemCollected()
        {
            // Play the collected sound.
            collectedSound.Play();

            level.Player.hasDoubleJump = true;
            level.Player.hasRechargeJump = true;
        }
        public override void Update( GameTime gameTime )
        {
            double time = gameTime.TotalGameTime.TotalSeconds * 3 + position.X * -0.75f;
            bounce = ( float )Math.Sin( time ) * 0.18f * texture.Height;
            position = basePosition + new Vector2( 0, bounce );
		}

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
		{
            spriteBatch.Draw( texture, position, null, color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f );
        }
    }
}
