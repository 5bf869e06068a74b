using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia {
	/// <summary>
	/// An item that makes the player immune to gravity wells once collected
	/// </summary>
	class WellImmunityItem : BaseItem{
		float bounce;

		public WellImmunityItem(Level level, Vector2 position) : base(level, position) {
			LoadContent();
		}
		
		public void LoadContent() {
			
			// Load the item image.
			texture = level.Content.Load<Texture2D>("Sprites/key");
			origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
			
			// Load the collected sound.
			collectedSound = level.Content.Load<SoundEffect>("Sounds/GemCollected");
			
		}

		public override void OnItemCollected() {
			collectedSound.Play();
			level.Player.hasWellImmunity = true; // tell player he has well immunity
		}
	        
		/// <summary>
		/// Bounces up and down in the air to entice collecting.
		/// </summary>
		public override void Update(GameTime gameTime) {
			double t = gameTime.TotalGameTime.TotalSeconds * 3 + (position.X *-.75f) ;
			bounce = (float) System.Math.Sin(t) * 0.18f * texture.Height;
			position = basePosition + new Vector2(0,bounce);
		}

		/// <summary>
		/// Draws the item.
		/// </summary>
		public override void Draw(GameTime gameTime,
		                SpriteBatch spriteBatch) {
			// Draw the item.
			spriteBatch.Draw(texture, position, null, color,
			                 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
		}
	}
}
