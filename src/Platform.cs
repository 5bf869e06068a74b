/*
 * Implements a platform the player can land on from above and pass through from below, in three
 * variants picked by the type string: plain, gravity-driven, and one that wobbles and falls once
 * stood on. A platform stays inert and invisible while fade is 0 or after fadedOut is set, so
 * Create followed by FadeIn brings it into play. Each Update copies basePosition into position and
 * rebuilds the bounding box that HandleCollisions uses to land the player. Well forces and
 * scripted moves carry the player by shifting the player's position directly, and timed motion,
 * wobble, fall and fades all run on the game's shared interpolators.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Utility;

namespace PriraRia
{
	class Platform : BaseObstacle
	{
        float rotation;
        /// <summary>
        /// Opacity from 0 to 1, used as the draw alpha; a value of exactly 0 also stops updating
        /// and collision.
        /// </summary>
        float fade = 1;
		/// <summary>
		/// Accumulated gravity-well velocity in pixels per second, carried across frames and damped
		/// on each update.
		/// </summary>
		private Vector2 PlatformVelocity = Vector2.Zero;
        private string end;

		private bool startFallSequence;
		public LaserParticleEffect laserEffect;
		/// <summary>
		/// Either 1 or -1, picked at random on load; sets the spin direction when the platform
		/// falls.
		/// </summary>
		private float sign;
        private bool fadedOut;

        /// <summary>
        /// Seconds since the last wall bounce. While hitWall is set, further wall overlaps are
        /// ignored, so the platform does not reverse again on every frame.
        /// </summary>
        private float hitWallTimer;
        private bool hitWall;

		public Platform(Level level, Vector2 position, string platformType)
			: base(level, position)
		{

            fadedOut = false;

			type = platformType + "platform";
			LoadContent();
            

		}
		
		public void LoadContent()
		{

			if (level.random.Next(2) > 0)
			{
				sign = 1;
			}
			else
			{
				sign = -1;
			}

			color = Color.LightBlue;
			// Load platform texture
			if (type == "fallingplatform")
			{
				color = Color.OrangeRed;
			}
			if (type == "gravityplatform")
			{
				color = Color.Gold;
			}


			texture = level.Content.Load<Texture2D>("Sprites/Platform/platform");
			origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

		
		}
        public override BaseObstacle Create(Vector2 newPosition, float rotation)
        {
            fadedOut = false;
            basePosition = newPosition;
            fade = 0;

            position = basePosition;
            
            return this;
        }
		
		public override void Update(GameTime gameTime)
		{
            if (fadedOut || fade == 0)
            {
                return;
            }
			position = basePosition;
			
			// Fixed 124 by 21 pixel box around basePosition, independent of the texture size: X
			// runs from basePosition.X - 62 to + 62 and Y from basePosition.Y - 10 to + 11.
			boundingRectangle = new Rectangle((int)basePosition.X - 62, (int)basePosition.Y - 10, 124, 21);

			if (type == "gravityplatform")
			{
				UpdateGravPlatform(gameTime);
			}

			
			base.Update(gameTime);
		}

		private void UpdateGravPlatform(GameTime gameTime)
		{
			// The velocity from every player gravity well, anti well and enemy well is summed onto
			// the carried velocity before damping and clamping.
			foreach (GravWell well in level.gravWells)
			{
				// add up all velocities per well
				PlatformVelocity = UpdateGravPlatformPerWell(well) + PlatformVelocity;
			}
			foreach (GravWell well in level.antiWells)
			{
				// add up all velocities per well
				PlatformVelocity = UpdateGravPlatformPerWell(well) + PlatformVelocity;
			}
			foreach (GravWell well in level.enemyGravWells)
			{
				// add up all velocities per well
				PlatformVelocity = UpdateGravPlatformPerWell(well) + PlatformVelocity;
			}

			// Damping and capping happen once per frame, after all wells are added, so the net
			// pull is limited rather than each well's share.
			PlatformVelocity = GravPlatformLimits(PlatformVelocity);

			#region Outer limits

			// At a level edge, a velocity component is flipped only while it still points outward,
			// so a platform already heading back inside is left alone. Half sizes use integer
			// division: 62 and 10 pixels.
			if (level.Width * Tile.Width < basePosition.X + boundingRectangle.Width / 2)
			{
				if (PlatformVelocity.X > 0)
				{
					PlatformVelocity.X = PlatformVelocity.X * -1;
				}

			}
			else if (0 > basePosition.X - boundingRectangle.Width / 2)
			{
				if (PlatformVelocity.X < 0)
				{
					PlatformVelocity.X = PlatformVelocity.X * -1;
				}
			}

			if (level.Height * Tile.Height < basePosition.Y + boundingRectangle.Height / 2)
			{
				if (PlatformVelocity.Y > 0)
				{
					PlatformVelocity.Y = PlatformVelocity.Y * -1;
				}

			}
			else if (0 > basePosition.Y - boundingRectangle.Height / 2)
			{
				if (PlatformVelocity.Y < 0)
				{
					PlatformVelocity.Y = PlatformVelocity.Y * -1;
				}
			}

			#endregion
            // The first overlap with a behind obstacle reverses horizontal velocity and sets
            // hitWall; the remaining overlaps in the loop are then skipped.
            for (int i = 0; i < level.behindObstacles.Count; i++)
            {
                if (!hitWall)
                {
                    if (boundingRectangle.Intersects(level.behindObstacles[i].boundingRectangle))
                    {
                        PlatformVelocity.X = PlatformVelocity.X * -1;
                        hitWall = true;
                    }
                }
            }
            if (hitWall)
            {
                hitWallTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            if (hitWallTimer > 0.05f)
            {
                hitWallTimer = 0;
                hitWall = false;
            }
			applyGravWellForces(PlatformVelocity, gameTime);
			
		}

		/// <summary>
		/// Velocity arrives in pixels per second and becomes this frame's displacement. The
		/// platform moves first, then a player whose feet are near its top is shifted with it.
		/// </summary>
		private void applyGravWellForces(Vector2 Velocity, GameTime gameTime)
		{

			Velocity *= (float)gameTime.ElapsedGameTime.TotalSeconds;
			basePosition += Velocity;

			// Horizontal carry uses a 10-pixel vertical tolerance and a 25-pixel margin past each
			// side, so a player at the edge still moves with the platform.
			if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 10)
			{
				if (level.Player.Position.X > boundingRectangle.Left - 25)
				{
					if (level.Player.Position.X < boundingRectangle.Right + 25)
					{
						level.Player.Position = new Vector2((level.Player.Position.X + Velocity.X), level.Player.Position.Y + Velocity.Y);
					}
				}
			}

			// Rising: within 5 pixels of the top and strictly over the platform, the player is
			// moved by half the step, floored. A jump in progress has its launch velocity offset
			// by 50 times the step, e.g. a step of -2 gives NormalJumpLaunchVelocity - 100.
			if (Velocity.Y < 0)   // if moving upwards
			{
				if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 5)
				{
					if (level.Player.Position.X > boundingRectangle.Left)
					{
						if (level.Player.Position.X < boundingRectangle.Right)
						{
							level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y - (float)Math.Floor(Velocity.Y / 2));
							if (level.Player.jumpTime > 0)
							{
								level.Player.JumpLaunchVelocity = (level.Player.NormalJumpLaunchVelocity + (50 * Velocity.Y));
								return;
							}
						}
					}


				}

			}

			// Sinking: uses a 15-pixel tolerance, and a downward step under 1 pixel is raised to 2
			// before the player is moved by it.
			if (Velocity.Y > 0)  // if moving downwards
			{
				if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 15)
				{
					if (level.Player.Position.X > boundingRectangle.Left)
					{
						if (level.Player.Position.X < boundingRectangle.Right)
						{
							if (Velocity.Y < 1)
							{
								Velocity.Y = 2;
							}
							level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y + Velocity.Y);
						}
					}


				}

			}
		
		}
		/// <summary>
		/// Damps velocity to 95%, then clamps each axis to ±300 on its own; e.g. (400, -100)
		/// becomes (380, -95) and then (300, -95).
		/// </summary>
		private Vector2 GravPlatformLimits(Vector2 Velocity)
		{
			// define limits
			Vector2 maxVelocity = new Vector2(300, 300);

			float slowDown = 0.95f;

			
			Velocity *= slowDown;


			if (Math.Abs(Velocity.X) > maxVelocity.X)
			{
				if (Velocity.X > 0)
				{
					Velocity.X = maxVelocity.X;
				}
				else
				{
					Velocity.X = -maxVelocity.X;
				}
			}
			if (Math.Abs(Velocity.Y) > maxVelocity.Y)
			{
				if (Velocity.Y > 0)
				{
					Velocity.Y = maxVelocity.Y;
				}
				else
				{
					Velocity.Y = -maxVelocity.Y;
				}
			}
			return Velocity;
		}
		/// <summary>
		/// Returns this well's velocity change. Within the 575-pixel reach the pull is strength
		/// divided by distance, applied along the unit vector to the well: a gravity well 325
		/// pixels away adds 3250 / 325 = 10 toward itself, and an anti well 300 pixels away adds
		/// -1500 / 300 = -5, i.e. 5 away.
		/// </summary>
		private Vector2 UpdateGravPlatformPerWell(GravWell well)
		{
			// vectors
			Vector2 wellToPlatform;
			Vector2 toAdd = Vector2.Zero;

			float gravStrength = 3250f;
			float antiGravStrength = -1500f;


			// init circles
			Circle wellRadius = new Circle(well.position, 575);             
			Circle wellCenter = new Circle(well.position, 15);

			Boolean withinCenter = false;



			// only well type for platforms should be gravWells because its buggy
			if (well.gravityType == 1)
			{
				// Touching the 15-pixel core of a gravity well multiplies the carried velocity by
				// 1e-14 three times, leaving it effectively zero, and adds no pull. The caller
				// reads PlatformVelocity after this call returns, so the zeroed value is what gets
				// summed.
				if (wellCenter.Intersects(boundingRectangle) || wellCenter.Contains(boundingRectangle))
				{
					withinCenter = true;
					PlatformVelocity *= (float)1 / 100000000000000;
					PlatformVelocity *= (float)1 / 100000000000000;
					PlatformVelocity *= (float)1 / 100000000000000;

				}
			}



			// if platform in radius of well
			if (wellRadius.Intersects(boundingRectangle) || wellRadius.Contains(boundingRectangle))
			{
				if (!withinCenter)
				{



					// find distance of platform to well
					float distance = Vector2.Distance(well.position, position);

					// create vector pointing towards well
					wellToPlatform = well.position - position;

					// apply vector to velocity based on type of well

					if (well.gravityType == 1)
					{
						toAdd = (1 / (float)Math.Pow(distance, 1) * gravStrength) * new Vector2(wellToPlatform.X / wellToPlatform.Length(), wellToPlatform.Y / wellToPlatform.Length());
					}
					else if (well.gravityType == 2)
					{
						toAdd = (1 / (float)Math.Pow(distance, 1) * antiGravStrength) * new Vector2(wellToPlatform.X / wellToPlatform.Length(), wellToPlatform.Y / wellToPlatform.Length());
					}

				}

			}

			return toAdd;

		}

        /// <summary>
        /// Scripted move over a set time. The velocity is tile distance times tile size divided by
        /// time, e.g. 2 tiles in 0.5 seconds is 4 tile widths per second. Each interpolator tick
        /// advances basePosition using the elapsed time of the gameTime passed in, and moves a
        /// player standing near the top along with it.
        /// </summary>
        public override void Move(Vector2 tiles, float time, GameTime gameTime, Action<BaseObstacle> runWhenComplete)
        {
            float XTilesToMove = tiles.X * Tile.Width;
            float YTilesToMove = tiles.Y * Tile.Height;

            float xVelocity = (XTilesToMove / time);
            float yVelocity = (YTilesToMove / time);

            level.game.interpolators.Create(0, 1, time,
                    (Interpolator s) =>
                    {
                        basePosition.X += (xVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds);

                        if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 5)
                        {
                            if (level.Player.Position.X > boundingRectangle.Left)
                            {
                                if (level.Player.Position.X < boundingRectangle.Right)
                                {
                                    level.Player.Position = new Vector2((level.Player.Position.X + (xVelocity) * (float)gameTime.ElapsedGameTime.TotalSeconds), (level.Player.Position.Y + (yVelocity) * (float)gameTime.ElapsedGameTime.TotalSeconds));
                                }
                            }


                        }

                        if (yVelocity < 0)   // if moving upwards
                        {
                            if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 9)
                            {
                                if (level.Player.Position.X > boundingRectangle.Left)
                                {
                                    if (level.Player.Position.X < boundingRectangle.Right)
                                    {
                                        level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y - (yVelocity) * (float)gameTime.ElapsedGameTime.TotalSeconds);
                                    }
                                }


                            }

                        }

                        if (yVelocity > 0)  // if moving downwards
                        {
                            if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 9)
                            {
                                if (level.Player.Position.X > boundingRectangle.Left)
                                {
                                    if (level.Player.Position.X < boundingRectangle.Right)
                                    {
                                        level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y + (yVelocity) * (float)gameTime.ElapsedGameTime.TotalSeconds);
                                    }
                                }


                            }

                        }

                        basePosition.Y += (yVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds);
                    },
                    (Interpolator end) =>
                    {

                        if (runWhenComplete != null)
                        {
                            runWhenComplete(this);
                        }

                    });
        }
		public override void HandleCollisions()
		{


            // One-way landing: a hidden platform is not solid, and the player's box is trimmed by
            // its top 30 pixels, so only the lower body can land.
            if (fadedOut || fade == 0)
            {
                return;
            }

			Vector2 depth;
			float absDepthX;
			float absDepthY;

			// get rectangle starting 30px below the top of the player for platform collisions
			Rectangle newRect = new Rectangle(level.Player.BoundingRectangle.Left, (level.Player.BoundingRectangle.Top + 30), level.Player.BoundingRectangle.Width, level.Player.BoundingRectangle.Height - 30);




			// check platform intersection
			if (boundingRectangle.Intersects(newRect))
			{

				depth = boundingRectangle.GetIntersectionDepth(newRect);
				if (depth != Vector2.Zero)
				{

					absDepthX = Math.Abs(depth.X);
					absDepthY = Math.Abs(depth.Y);
					
					// if moving up through platform
					if (depth.Y < 0)
					{
						// Returning here also skips the previousBottom update and the
						// falling-platform trigger below.
						return;
					}
					// if moving down through the top of the platform
					if (absDepthY <= absDepthX)
					{
						// On a vertical hit from above, a player whose Velocity.Y is below -5 is
						// let through; otherwise their vertical velocity is zeroed.
						if (depth.Y > 0)
						{
							if (level.Player.Velocity.Y < -5)
							{
								return;
							}
							level.Player.Velocity = new Vector2(level.Player.Velocity.X, 0);
						
						}
					}
						

					// if collision occurs on the yaxis... and we moved onto it from above...
					if (absDepthY <= absDepthX && depth.Y > 0)
					{


						// if the player's feet were above the platform the last frame then
						if (level.Player.previousBottom >= boundingRectangle.Top)
						{
							// we set the isOnGround flag
							level.Player.IsOnGround = true;
						}
						
						// and if we are standing on the platform, update the player's position to ...
						if (level.Player.IsOnGround)
						{
							// Lifts the player out by the overlap depth, so their feet rest on the
							// platform top.
							level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y - depth.Y);
						}
					}


				}
				// update the previousBottom for checks next frame
                level.Player.previousBottom = level.Player.BoundingRectangle.Bottom;
				
				// The fall sequence starts only once, the first time the player is on the ground
				// while overlapping the platform.
				if (type == "fallingplatform")
				{
                    if ((!startFallSequence) && (level.Player.IsOnGround))
					{
						startFallSequence = true;
						beginFall();
					}

				}


			}
		}
		
		/// <summary>
		/// Wobble: the interpolator sweeps from 0 to 87.9646 over 2 seconds, and the sine of that
		/// value scales a ±3 degree rotation, rocking the platform back and forth before Fall runs.
		/// </summary>
		private void beginFall()
		{
            level.game.interpolators.Create(0, 87.9646f, 2,
                (Interpolator a) => {
                    rotation = (float)Math.Sin(a.Value) * 3 * MathHelper.Pi / 180;
                },
                (Interpolator end) => {
                    Fall();
                });
		}
		/// <summary>
		/// Over 10 seconds the platform drops 3840 pixels from where it started and spins sign × 4π
		/// radians, two full turns; nothing runs at the end.
		/// </summary>
		private void Fall()
		{
			float yMovement = 3840f;

			Vector2 originalPosition = basePosition;

            level.game.interpolators.Create(0, 1, 10,
                (Interpolator s) => 
                { 
                    basePosition.Y = originalPosition.Y + (yMovement * s.Value); 
                    rotation = (sign * s.Value) * 4  * MathHelper.Pi;
                },
                (Interpolator end) => 
                { 

                });
		}

        /// <summary>
        /// Raises fade from 0 to 1 over the given seconds; Update, HandleCollisions and Draw resume
        /// as soon as fade leaves 0.
        /// </summary>
        public override void FadeIn(float time, Action<BaseObstacle> runWhenComplete)
        {
            level.game.interpolators.Create(0f, 1f, time,
                    (Interpolator a) => {
                        fade = a.Value;
                    },
                    (Interpolator end) => {
                        if (runWhenComplete != null)
                        {
                            runWhenComplete(this);
                        }
                    });
        }
        public override void FadeOut(float time, Action<BaseObstacle> runWhenComplete)
        {
            level.game.interpolators.Create(1.0f, 0f, time,
                    (Interpolator a) => {
                        fade = a.Value;
                    },
                    (Interpolator end) => {
                        if (runWhenComplete != null)
                        {
                            runWhenComplete(this);
                            fadedOut = true;
                        }
                    });

        }

		
		public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
		{
            if (fadedOut || fade == 0)
            {
                return;
            }
            // Culls by tile column with a 3-tile margin beyond level.left and level.right; there
            // is no vertical culling.
            tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);
			// farther than grid off screen, don't draw this shit
			if (level.left > tilePosition.X + 3)
			{
				return;
			}
			if (tilePosition.X - 3 > level.right)
			{
				return;
			}

            
            Color tempColor = new Color(color, fade);

			spriteBatch.Draw(texture, position, null, tempColor,
					rotation, origin, 1, SpriteEffects.None, 0.879f);
		}
	}
}
