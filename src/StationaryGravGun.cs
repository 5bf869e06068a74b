/*
 * A rotatable gun that launches rockets taken from shared pools on the level. LoadContent, called
 * from the constructor, loads the idle and firing animations and sets the pivot. Fire plays the
 * flash and sound only when the gun lies within four tiles of the level's left, right, top and
 * bottom bounds. It then takes the next rocket from a three-slot pool chosen by rocketType,
 * launches it just ahead of the gun and adds it to level.enemyGravRockets. Rotate animates
 * rotation through the game's interpolators, and Detonate sets off the last rocket fired, now or
 * after a delay.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace PriraRia
{
	/// <summary>
	/// A floating gun enemy.
	/// </summary>
	class StationaryGravGun : GunEnemy
	{
		/// <summary>
		/// Pivot in sprite pixels; both animation players rotate around it.
		/// </summary>
		Vector2 origin;
		Vector2 missleOffset;
		public readonly Color Color = Color.White;

		/// <summary>
		/// World position: basePosition shifted vertically by bounce, which LoadContent sets to 0.
		/// </summary>
		public Vector2 Position
		{
			get
			{ return basePosition + new Vector2( 0.0f, bounce ); }
		}
		private SoundEffect collectedSound;

		private Vector2 unitVector, positionTemp;

		AnimationPlayer gunSprite, fireSprite;
		Animation gunIdle, gunFire;
		float bounce;
		/// <summary>
		/// Most recent rocket taken from a pool in Fire; Detonate acts on it.
		/// </summary>
		Rocket rocket;

		bool first = true;

		/// <summary>
		/// Gets a circle which bounds this Gun in world space.
		/// </summary>
		public Circle BoundingCircle
		{
			// Centred on Position, so it follows any bounce offset.
			get { return new Circle( this.Position, 21.333334f ); }
		}
		/// <summary>
		/// Constructs a new Gun.
		/// </summary>
		public StationaryGravGun( Level level, Vector2 position, int gravGunEnemyCount ) : base( level, position, gravGunEnemyCount )
		{
			LoadContent();
		}
        /// <summary>
        /// Loads the enemy sprite sheet and sounds.
        /// </summary>
        public void LoadContent()
        {
            // Load animations.
            gunIdle = new Animation( level.Content.Load<Texture2D>( "Sprites/guns/yellow/cannonidle" ), 0.07f, true );
            gunFire = new Animation( level.Content.Load<Texture2D>( "Sprites/guns/yellow/cannonfire" ), 0.07f, false );
            gunSprite.PlayAnimation( gunIdle );

            origin = new Vector2( 75, 62.5f );
            bounce = 0.0f;
        }

		public override void Update( GameTime gameTime )
        {
			if( first )
            {
				first = false;
			}
		}

		/// <summary>
		/// Draws the animated enemy.
		/// </summary>
        public override void Draw( GameTime gameTime, SpriteBatch spriteBatch )
        {
            // Converts to tile units; drawing is skipped when the gun is more than three tiles
            // outside level.left or level.right, e.g. with left at 10 a gun at tile X 6.9 is
            // skipped but one at 7 is drawn.
            tilePosition = new Vector2( Position.X / Tile.Width, Position.Y / Tile.Height );
            if( ( level.left ) > tilePosition.X + 3 )
            {
                return;
            }
            if( ( tilePosition.X - 3 ) > level.right )
            {
                return;
            }
            // Both players share the gun's rotation and pivot so the flash stays aligned with the
            // barrel.
            gunSprite.rotation = rotation;
			gunSprite.origin = origin;
			fireSprite.rotation = rotation;
			fireSprite.origin = origin;
            gunSprite.Draw( gameTime, spriteBatch, Position, SpriteEffects.None, level, 3 );
			fireSprite.Draw( gameTime, spriteBatch, Position, SpriteEffects.None, level, 2 );
        }

		/// <summary>
		/// Creates a pulse and transports it in the facing rotation.
		/// </summary>
        public override BaseObstacle Fire(int rocketType)
        {
            bool shouldFire = true;
            // Uses basePosition rather than Position, and a four-tile margin on every side, one
            // tile wider than Draw's culling.
            tilePosition = new Vector2( this.basePosition.X / Tile.Width, this.basePosition.Y / Tile.Height );
            if ( level.top > tilePosition.Y + 4 ) 
            {
                shouldFire = false;
            }
            if ( level.bottom < tilePosition.Y - 4 ) 
            {
                shouldFire = false;
            }
            if ( ( level.left ) > tilePosition.X + 4 )
            {
                shouldFire = false;
            }
            else if ( ( tilePosition.X - 4 ) > level.right )
			{
			    shouldFire = false;
            }

			// The visibility test only controls the flash and the sound; the rocket below is
			// launched either way.
			if( shouldFire )
			{
				// Resetting frame and time makes each shot restart the flash from its first frame.
				fireSprite.frameIndex = 0;
				fireSprite.time = 0.0f;
				fireSprite.PlayAnimation( gunFire );

				level.game.playFireSound();
			}
            if(rocketType == 1)
            {
                // Cycles through three pooled rockets: indices 0, 1, 2, then back to 0; the
                // counter lives on level, so every gun drawing from this pool advances it.
                rocket = level.levelGravRockets[ level.whichGravRocket ];
                level.whichGravRocket++;
                if( level.whichGravRocket == 3 )
                {
                    level.whichGravRocket = 0;
                }
            }
            if(rocketType == 2)
            {
                // Same three-slot cycle over the anti-rocket pool, with its own counter.
                rocket = level.levelAntiRockets[ level.whichAntiRocket ];
                level.whichAntiRocket++;
                if( level.whichAntiRocket == 3 )
                {
                    level.whichAntiRocket = 0;
                }
            }
            // Direction of rotation scaled to 5, so the rocket starts 5 units ahead of Position;
            // at -π/2 the offset is (0, -5).
            unitVector = new Vector2( (float)Math.Cos( rotation ), (float)Math.Sin( rotation ) );
            Vector2.Multiply( ref unitVector, 5f, out unitVector );
            positionTemp = Position;
			Vector2.Add( ref positionTemp, ref unitVector, out missleOffset );
			level.enemyGravRockets.Add( rocket.Fire( missleOffset, rotation ) );
			// The launched rocket is kept on level and in the rocket field, not returned.
			return null;
        }

		/// <summary>
		/// Sets up the gun rotation interpolation..
		/// </summary>
		public override void Rotate(float RotationAmount, Action<GunEnemy> runWhenComplete)
        {
			// Input is in degrees; 90 becomes π/2 and is added to the rotation held when this call
			// starts, not set as an absolute angle.
			RotationAmount = RotationAmount * MathHelper.Pi / 180;
			float oldRotation = rotation;

			// Calculate the duration of this spin effect - the further
			// the Gun has to travel the faster it will go
			float distance = System.Math.Abs( RotationAmount );
			// Grows linearly with the angle: π/2 gives (π/2)·4/(3π) = 2/3.
			float duration = distance * 4 / ( 3 * MathHelper.Pi );

			// Animate the gun rotation
			level.game.interpolators.Create (
				0, // start value
				1, // end value
				duration, // parameter change per second
				step => // step method
				{
					// step.Value runs from 0 to 1, so rotation moves from oldRotation to
					// oldRotation + RotationAmount.
					rotation = oldRotation + RotationAmount * step.Value;
				},
				end => // end method
				{
					// The callback is optional and receives this gun once the interpolation ends.
					if ( runWhenComplete != null )
						runWhenComplete.Invoke( this );
				} );
		}

		public override void Detonate(float timeTillDetonation)
		{
			// A positive delay hands detonation to a timer, and zero or negative detonates now;
			// the timer reads the rocket field only when it fires, so a shot made in between
			// changes which rocket goes off.
			if ( timeTillDetonation > 0 )
			{
				level.game.timers.Create(timeTillDetonation, false, end => { if ( rocket != null ) rocket.Detonate(); });
			}
			else
			{
				if(rocket != null)
					rocket.Detonate();
			}
			// The base call runs immediately, whatever the delay.
			base.Detonate(timeTillDetonation);
		}
	}
}
