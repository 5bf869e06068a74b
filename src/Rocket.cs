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

namespace PriraRia {
	/// <summary>
	/// A rocket that turns into a gravity or anti-gravity well when it detonates.
	/// </summary>
	class Rocket {
		#region Fields

		Texture2D texture;
		Vector2 origin;
		SoundEffect fireAntiGrav;
		SoundEffect fireGrav;

		float initialVelocity = 655f;
		public double angleOfFire;
		
		#endregion
		
		#region Properties
		
		/// <summary>
		/// Gets the level that the rocket is in.
		/// </summary>
		public Level Level {
			get { return level; }
		}
		Level level;
		
		public Vector2 velocity;

		public int gravityType;

		public Color color;

		// To tell if rocket need to be removed
		public Boolean removeThisRocket = false;

		Boolean whichGrav = true; // true is grav gun, false is other grav gun
		Boolean whichAnti = true; // true is anti grav gun, false is other anti grav gun

		public Vector2 position;

		public SphereParticleSystem gravParticles;

		public SphereParticleSystem gravParticles2;

		public SphereParticleSystem antiGravParticles;

		public SphereParticleSystem antiGravParticles2;

		public Sparks trailingSparks;
		public Sparks antiTrailingSparks;

		
		/// <summary>
		/// Gets a circle which bounds this rocket in world space.
		/// </summary>
		public Circle BoundingCircle {
			get {
				return new Circle(
					position,
					21.333334f);
			}
		}

		/// <summary>
		/// Gets a rectangle which bounds this rocketball in world space.
		/// </summary>
		public Rectangle BoundingRectangle {
			get {
				
				int left = (int)Math.Round(position.X - origin.X);
				int top = (int)Math.Round(position.Y - origin.Y);
				
				return new Rectangle(left, top, 5, 5);
			}
		}
		
		#endregion
		
		#region Initialization
		
		/// <summary>
		/// Constructs a new rocket.
		/// </summary>
		public Rocket(Level level, int GravityType) {
			this.level = level;

			// Default position
			position = Vector2.Zero;

			gravityType = GravityType;
			angleOfFire = 0;
			
			LoadContent();
			Initialize();
		}
		
		public void LoadContent() {
		}
		
		/// <summary>
		/// Launches the rocket from the given position at the given angle.
		/// </summary>
		public Rocket Fire(Vector2 Position, double angle) 
		{
			removeThisRocket = false; // reset rocket
			position = Position;
			angleOfFire = angle;

			velocity = new Vector2(initialVelocity * (float)Math.Cos(angleOfFire), initialVelocity * (float)Math.Sin(angleOfFire));

			if (gravityType == (int)GravWellType.gravity) 
			{
				gravParticles.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
				
				gravParticles.Enabled = true;
				gravParticles.Visible = true;
				
				gravParticles2.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
				
				gravParticles2.Enabled = true;
				gravParticles2.Visible = true;
				
				trailingSparks.Enabled = true; // enable the sparks trail

				trailingSparks.Emitter.EmitParticlesAutomatically = true;

				trailingSparks.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
			}
			else if (gravityType == (int)GravWellType.antigravity) 
			{
				antiGravParticles.Enabled = true;
				antiGravParticles.Visible = true;
				antiGravParticles.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);

				antiGravParticles2.Enabled = true;
				antiGravParticles2.Visible = true;
				antiGravParticles2.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);

				antiTrailingSparks.Emitter.EmitParticlesAutomatically = true;
				antiTrailingSparks.Enabled = true; // enable the sparks trail
				antiTrailingSparks.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
				antiTrailingSparks.Emitter.Enabled = true;
			}

			return this;
		}

		public void Initialize() 
		{
			velocity = new Vector2(initialVelocity * (float)Math.Cos(angleOfFire), initialVelocity * (float)Math.Sin(angleOfFire));

			if (gravityType == (int)GravWellType.gravity) 
			{
				gravParticles = new SphereParticleSystem(level.game);
				
				gravParticles.AutoInitialize(level.game.GraphicsDevice, level.Content, level, angleOfFire, initialVelocity,
				                             Color.Blue, Color.Aqua);
				
				gravParticles.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
				
				gravParticles.Enabled = false;
				
				// Add the particle system to the engine
				level.game.particleSystemManager.AddParticleSystem(gravParticles);
				
				
				gravParticles2 = new SphereParticleSystem(level.game);
				
				gravParticles2.AutoInitialize(level.game.GraphicsDevice, level.Content, level, angleOfFire, initialVelocity,
				                              Color.Blue, Color.Aqua);
				
				gravParticles2.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
				
				gravParticles2.ChangeSphereRadius(7);
				
				gravParticles2.Enabled = false;
				
				// Add the particle system to the engine
				level.game.particleSystemManager.AddParticleSystem(gravParticles2);


				trailingSparks = new Sparks(level.game);

				trailingSparks.InitializeTrailingParticleSystem(level.game.GraphicsDevice, level.Content, level, Color.Blue, Color.Aqua);

				trailingSparks.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);

				trailingSparks.Enabled = false;

				level.game.particleSystemManager.AddParticleSystem(trailingSparks);
			}
			else if (gravityType == (int)GravWellType.antigravity) 
			{
				antiGravParticles = new SphereParticleSystem(level.game);
				antiGravParticles.AutoInitialize(level.game.GraphicsDevice, level.Content, level, angleOfFire, initialVelocity,
				                             Color.Yellow, Color.Crimson);
				
				antiGravParticles.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
				
				antiGravParticles.Enabled = false;
				
				// Add the particle system to the engine
				level.game.particleSystemManager.AddParticleSystem(antiGravParticles);

				antiGravParticles2 = new SphereParticleSystem(level.game);
				
				antiGravParticles2.AutoInitialize(level.game.GraphicsDevice, level.Content, level, angleOfFire, initialVelocity,
				                              Color.Yellow, Color.Crimson);
				
				antiGravParticles2.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
				
				antiGravParticles2.ChangeSphereRadius(7);
				
				antiGravParticles2.Enabled = false;
				
				// Add the particle system to the engine
				level.game.particleSystemManager.AddParticleSystem(antiGravParticles2);


				antiTrailingSparks = new Sparks(level.game);
				
				antiTrailingSparks.InitializeTrailingParticleSystem(level.game.GraphicsDevice, level.Content, level, Color.Yellow, Color.Crimson);
				
				antiTrailingSparks.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
				
				antiTrailingSparks.Enabled = false;
				
				level.game.particleSystemManager.AddParticleSystem(antiTrailingSparks);
			}
		}
		
		#endregion
		
		#region Update and Draw
		
		/// <summary>
		/// Updates the player's rocket
		/// </summary>
		public void Update(GameTime gameTime) {

			if (!removeThisRocket) {

				//move the rocket
				position += velocity * (float)(gameTime.ElapsedGameTime.TotalSeconds);
				
				if (gravityType == (int)GravWellType.gravity) 
				{
					gravParticles.Emitter.PositionData.Position = new Vector3(position.X, position.Y,0);
					
					gravParticles2.Emitter.PositionData.Position = new Vector3(position.X, position.Y,0);
					
					trailingSparks.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
				}
				else if (gravityType == (int)GravWellType.antigravity) 
				{
					antiGravParticles.Emitter.PositionData.Position = new Vector3(position.X, position.Y,0);
					
					antiGravParticles2.Emitter.PositionData.Position = new Vector3(position.X, position.Y,0);

					antiTrailingSparks.Emitter.PositionData.Position = new Vector3(position.X, position.Y,0);
				}

				// Detonate the rocket when it hits a wall.
				HandleCollisions();
			}
			else { // no longer need this rocket
				if (gravityType == (int)GravWellType.gravity) 
				{
					gravParticles.Enabled = false;
					
					gravParticles2.Enabled = false;
				}
				else if (gravityType == (int)GravWellType.antigravity) 
				{
					antiGravParticles.Enabled = false;
					
					antiGravParticles2.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Turns the rocket into a Gravity Well
		/// </summary>
		public GravWell Detonate() {
			GravWell detonatedWell;
			if (gravityType == (int)GravWellType.gravity && !removeThisRocket) 
			{   
				removeThisRocket = true;

				gravParticles.RemoveAllParticles();
				gravParticles.Visible = false;
				gravParticles.Emitter.PositionData.Position = new Vector3(-100, -100, 0);
				
				gravParticles2.RemoveAllParticles();
				gravParticles2.Visible = false;
				gravParticles2.Emitter.PositionData.Position = new Vector3(-100, -100, 0);
				
				trailingSparks.Emitter.EmitParticlesAutomatically = false; //disable sparks

				//if the rocket is enemy rocket then create enemy grav well
				if (level.enemyGravRockets.Contains(this)) {
					detonatedWell = level.levelGravWells[level.whichGravWell];
					level.whichGravWell ++;
					if(level.whichGravWell == 6){
						level.whichGravWell = 0;
					}
					level.enemyGravWells.Add(detonatedWell.Fire(position));
					
					// Only allow a certain number of gravity wells.
					if (level.enemyGravWells.Count > level.enemySettings.enemyWellLimit) {
						 level.enemyGravWells[0].Detonate();
					}
				}else{
					//create player grav wells
					if(whichGrav){
						detonatedWell = level.Player.playerGravWell1;
						whichGrav = false;
					}else{
						detonatedWell = level.Player.playerGravWell2;
						whichGrav = true;
					}
					//add the well to the gravity well list in level 
					level.gravWells.Add(detonatedWell.Fire(position));
					
					// the number of gravity wells is limited by the player
					if (level.gravWells.Count > level.Player.gravWellLimit) {
						 level.gravWells[0].Detonate();
					}
				}
				return detonatedWell;
				
			}
			else if (gravityType == (int)GravWellType.antigravity && !removeThisRocket) 
			{
				removeThisRocket = true;

				antiGravParticles.RemoveAllParticles();
				antiGravParticles.Visible = false;
				antiGravParticles.Emitter.PositionData.Position = new Vector3(-100, -100, 0);
				
				antiGravParticles2.RemoveAllParticles();
				antiGravParticles2.Visible = false;
				antiGravParticles2.Emitter.PositionData.Position = new Vector3(-100, -100, 0);

				antiTrailingSparks.Emitter.EmitParticlesAutomatically = false; //disable sparks
				
				if (level.enemyGravRockets.Contains(this)) {
					
					detonatedWell = level.levelAntiWells[level.whichAntiWell];
					level.whichAntiWell ++;
					if(level.whichAntiWell == 6){
						level.whichAntiWell = 0;
					}
					level.enemyGravWells.Add(detonatedWell.Fire(position));
					
					// Only allow a certain number of gravity wells.
					if (level.enemyGravWells.Count > level.enemySettings.enemyWellLimit) {
						level.enemyGravWells[0].Detonate();
					}
				}else{
					if(whichAnti){
						detonatedWell = level.Player.playerAntiWell1;
						whichAnti = false;
					}else{
						detonatedWell = level.Player.playerAntiWell2;
						whichAnti = true;
					}
					level.antiWells.Add(detonatedWell.Fire(position));
					
					// the number of gravity wells is limited by the player
					if (level.antiWells.Count > level.Player.antiWellLimit) {
						level.antiWells[0].Detonate();
					}
				}

				return detonatedWell;
			}
			return null;
		}

		// Removes the rocket
		public void Remove() {
			removeThisRocket = true;
		}


		/// <summary>
		/// Checks for collisions between the rocket and obsticles
		/// </summary>
		private void HandleCollisions() {
			// Get the rocket's bounding rectangle and find neighboring tiles.
			Rectangle bounds = BoundingRectangle;
			int leftTile = (int)Math.Floor(bounds.Left / 64f);
			int rightTile = (int)Math.Ceiling((bounds.Right / 64f)) - 1;
			int topTile = (int)Math.Floor(bounds.Top / 48f);
			int bottomTile = (int)Math.Ceiling((bounds.Bottom / 48f)) - 1;

			// For each potentially colliding tile,
			for (int y = topTile; y <= bottomTile; ++y) {
				for (int x = leftTile; x <= rightTile; ++x) {
					// If this tile is collidable,
					TileCollision collision = Level.GetCollision(x, y);
					if (collision != TileCollision.Passable) {
						// Determine collision depth (with direction) and magnitude.
						Rectangle tileBounds = Level.GetBounds(x, y);

						Vector2 depth = bounds.GetIntersectionDepth(tileBounds);
						if (depth != Vector2.Zero) {
							float absDepthX = Math.Abs(depth.X);
							float absDepthY = Math.Abs(depth.Y);

							// Resolve the collision along the shallow axis.
							if (absDepthY < absDepthX || collision == TileCollision.Platform) 
							{
								if (collision == TileCollision.Impassable) // Ignore platforms.
								{
									position = new Vector2(position.X, position.Y + depth.Y);
									bounds = BoundingRectangle;
								}
							}
							else if (collision == TileCollision.Impassable) // Ignore platforms.
							{
								position = new Vector2(position.X + depth.X, position.Y);
								bounds = BoundingRectangle;
							}

							// Destroy the rocket.
							Detonate();
						}
					}
				}
			}
		}

		
		#endregion
	}
}
