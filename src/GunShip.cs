/*
 * Runs an enemy ship that drifts sideways, reverses on walls and tiles, fires paired diagonal
 * bullets from a fixed pool and kills the player on touch. The constructor builds fifty bullets,
 * registers them as level obstacles, then calls LoadContent to choose textures and attach thruster
 * and muzzle particle systems. Each frame, Update advances the fire timer, recycles bullets, moves
 * the emitters, integrates motion, rebuilds boundingRectangle and flips updater. HandleCollisions
 * then reads that rectangle and updater, and Draw reads the firing flag that Update sets. When the
 * player is far away, Update returns early, so the ship freezes and its timers stop.
 */
namespace PriraRia
{
    #region Using Statements
    using DPSF;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;

    using System;
    using System.Collections.Generic;
    #endregion
    class GunShip : BaseObstacle
    {
        #region Fields
        #region Private
        /// <summary>
        /// Starts at zero and is set leftward in LoadContent; its X sign picks the thruster and
        /// muzzle offsets.
        /// </summary>
        Vector2 velocity = Vector2.Zero;
        float scale = 1f;
        float rotation = 0f;

        Vector2 maxForce = new Vector2(300, 300);
        float gravStrength = 650; float antiGravStrength = -650;

        float sign;
        /// <summary>
        /// Seconds since the last volley, reset to 0 on each shot; it starts at 0 or 1 (the initial
        /// updater value) so ships built together fire out of step.
        /// </summary>
        float time;
        float timeToFire = 2;
        /// <summary>
        /// Scratch result of position minus player position, reused every frame for the distance
        /// check.
        /// </summary>
        Vector2 subtract;
        Vector2 playerPosition;
        Vector2 towardsWell;
        Vector2 towardsWellUnitVec;
        /// <summary>
        /// Pool of fifty bullets, used in pairs and reused in rotation, so no bullet is created
        /// while the game runs.
        /// </summary>
        public List<BaseObstacle> projectiles = new List<BaseObstacle>();
        /// <summary>
        /// Toggles between 0 and 1 every Update; HandleCollisions tests the player only when it is
        /// 0, which halves the number of player hit tests.
        /// </summary>
        int updater;
        /// <summary>
        /// True selects the gold textures and is passed on to every bullet, both at creation and on
        /// each Reset.
        /// </summary>
        bool grav = false;
        private JetPackFire topFire, bottomFire, middleFire;
        private ShipFire gunFire;
        /// <summary>
        /// Always even; names the first of the two bullets for the next volley.
        /// </summary>
        private int bulletIndex = 0;
        /// <summary>
        /// Set when a volley fires and cleared once time passes 0.1 s, so Draw shows textureFiring
        /// for about a tenth of a second.
        /// </summary>
        bool firing = false;
        /// <summary>
        /// Counts time since the last bounce off a behind obstacle; hitWall blocks further flips
        /// until it passes 0.05 s.
        /// </summary>
        float hitWallTimer;
        bool hitWall;
        #endregion
        Texture2D textureFiring;
        #endregion

        /// <summary>
        /// The level passed in must already have its random source, content manager, game and
        /// obstacle list ready, since both the constructor and LoadContent use them.
        /// </summary>
        public GunShip(Level level, Vector2 position, bool grav, float timeToFire)
            : base(level, position)
        {   //used only for bullet creation
            // Bullets start at (-100, -100) with zero velocity, out of play, until a volley calls
            // Reset on them.
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero)); 
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));            
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            projectiles.Add(new GunShipProjectile(level, new Vector2(-100, -100), grav, Vector2.Zero));
            // Adding the pool to the level's obstacles lets the level update and collide the
            // bullets alongside other obstacles.
            level.obstacles.AddRange(projectiles);
            type = "gunShip";
            this.grav = grav;
            this.timeToFire = timeToFire;
            // Random 0 or 1 sets which frames this ship runs its player hit test on, and also
            // seeds the fire timer.
            updater = level.random.Next(2);
            time = updater;
            LoadContent();
        }

        private void playSound()
        {
            // Next(4) returns 0 to 3, so each of the four clanks is picked with equal chance,
            // played at half volume with no pitch or pan shift.
            switch (level.random.Next(4))
            {
                case 0:
                    level.game.clank1.Play(0.5f, 0f, 0f);
                    break;
                case 1:
                    level.game.clank2.Play(0.5f, 0f, 0f);
                    break;
                case 2:
                    level.game.clank3.Play(0.5f, 0f, 0f);
                    break;
                case 3:
                    level.game.clank4.Play(0.5f, 0f, 0f);
                    break;
            }
        }

        public void LoadContent()
        {
            // Picks +1 or -1 with equal chance.
            if (level.random.Next(2) > 0)
            {
                sign = 1;
            }
            else
            {
                sign = -1;
            }

            color = Color.White;

            if (!grav)
            {   //non gold
                texture = level.Content.Load<Texture2D>("Sprites/Obstacles/EnemyShip");
                textureFiring = level.Content.Load<Texture2D>("Sprites/Obstacles/EnemyShipFiring");
            }
            if (grav) //gold
            {
                texture = level.Content.Load<Texture2D>("Sprites/Obstacles/EnemyShipGold");
                textureFiring = level.Content.Load<Texture2D>("Sprites/Obstacles/EnemyShipFiringGold");    
            }
            // Centring the origin makes position the sprite's centre, which matches the centred
            // bounding rectangle built in Update.
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
            // The ship always starts moving left at the base class's standard speed; only bounces
            // reverse it.
            velocity = new Vector2(-standardVelocity, 0f);

            position = basePosition;

            //thruster locations
            this.topFire = new JetPackFire(level.game);
            // Each particle system is initialised before its emitter is placed and before it is
            // handed to the manager that updates and draws it.
            topFire.AutoInitialize(level.game.GraphicsDevice, level.Content, level);
            topFire.Emitter.PositionData.Position = new Vector3(basePosition.X, basePosition.Y, 0);
            level.game.particleSystemManager.AddParticleSystem(topFire);
            // Thrusters emit constantly, while gunFire below only emits when fireThePack is called
            // during a volley.
            this.topFire.constantFire();

            this.middleFire = new JetPackFire(level.game);
            middleFire.AutoInitialize(level.game.GraphicsDevice, level.Content, level);
            middleFire.Emitter.PositionData.Position = new Vector3(basePosition.X, basePosition.Y, 0);
            level.game.particleSystemManager.AddParticleSystem(middleFire);
            this.middleFire.constantFire();

            this.bottomFire = new JetPackFire(level.game);
            bottomFire.AutoInitialize(level.game.GraphicsDevice, level.Content, level);
            bottomFire.Emitter.PositionData.Position = new Vector3(basePosition.X, basePosition.Y, 0);
            level.game.particleSystemManager.AddParticleSystem(bottomFire);
            this.bottomFire.constantFire();

            //gunFire
            this.gunFire = new ShipFire(level.game);
            gunFire.AutoInitialize(level.game.GraphicsDevice, level.Content, level);
            gunFire.Emitter.PositionData.Position = new Vector3(basePosition.X, basePosition.Y, 0);
            level.game.particleSystemManager.AddParticleSystem(gunFire);
            //end fire
        }

        public override void Update(GameTime gameTime)
        {
            playerPosition = level.Player.Position;

            Vector2.Subtract(ref position, ref playerPosition, out subtract);

            // Outside 2368 horizontal or 1776 vertical units of the player, the rest of Update is
            // skipped: no movement, firing, bounce timing or updater flip.
            if (Math.Abs(subtract.X) > 2368)
            { //player off screen
                return;
            }
            if (Math.Abs(subtract.Y) > 1776)
            { //player off screen
                return;
            }

            time += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Because time restarts at 0 on each volley, this turns the firing sprite off 0.1 s
            // later.
            if (time > 0.1f)
            {
                firing = false;
            }

            //shooting
            if (time > timeToFire)
            {   //time to fire               
                // Reset before the Reset calls, so the interval is timed from this frame; frame
                // steps make the real gap slightly longer than timeToFire.
                time = 0;
                //fire one of the pre-defined shots at a time
                projectiles[bulletIndex].Reset(position + new Vector2(5, 35), new Vector2(130, 130), grav);
                projectiles[bulletIndex + 1].Reset(position + new Vector2(-5, 35), new Vector2(-130, 130), grav);
                this.firing = true;
                // Trace: indices 0–1, 2–3, …, 48–49 are used; after 48 the index becomes 50, which
                // is over 48, so it wraps to 0. Each bullet is therefore reused every 25 volleys.
                bulletIndex = bulletIndex + 2;

                // The muzzle flash offset follows the direction of travel; zero velocity takes the
                // else branch.
                if (velocity.X > 0)
                {
                    gunFire.jetPackEmitterLocation(position + new Vector2(5, 50), 1);
                }
                else
                {
                    gunFire.jetPackEmitterLocation(position + new Vector2(-35, 50), 1);
                }
                
                gunFire.fireThePack();
                if (bulletIndex > 48)
                {
                    bulletIndex = 0;
                }
            }

            if (velocity.X < 0)
            {   //facing left thruster locations
                this.topFire.jetPackEmitterLocation(position + new Vector2(-14, 9), 1);
                this.middleFire.jetPackEmitterLocation(position + new Vector2(-10, 15), 1);
                this.bottomFire.jetPackEmitterLocation(position + new Vector2(-4, 45), 1);
            }
            else
            {   //thrusters facing right
                // Facing right keeps the left-facing offsets and shifts each emitter further left
                // by 9, 20 and 23.
                this.topFire.jetPackEmitterLocation(position + new Vector2(-14, 9) + new Vector2(-9, 0), 1);
                this.middleFire.jetPackEmitterLocation(position + new Vector2(-10, 15) + new Vector2(-20, 0), 1);
                this.bottomFire.jetPackEmitterLocation(position + new Vector2(-4, 45) + new Vector2(-23, 0), 1);
            }

            //end shooting

            for (int i = 0; i < level.behindObstacles.Count; i++)
            {
                // This uses last frame's boundingRectangle. The hitWall latch stops a second flip
                // on the same frame and for 0.05 s after, so the ship does not reverse every frame
                // while still overlapping the obstacle.
                if (hitWall == false && boundingRectangle.Intersects(level.behindObstacles[i].boundingRectangle))
                {   //bounce this obstacle back in the opposite direction
                    velocity.X = velocity.X * -1;
                    hitWall = true;
                }
            }

            if (hitWall == true)
            {
                hitWallTimer = hitWallTimer + (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            // After 0.05 s the latch opens and the next overlap can reverse the ship again.
            if (hitWallTimer > .05f)
            {
                hitWallTimer = 0f;
                hitWall = false;
            }

            // Simple Euler step; velocity is in units per second.
            position += velocity * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Rectangle centred on position and scaled, matching the centred origin used in Draw.
            boundingRectangle = new Rectangle((int)(position.X - texture.Width / 2 * scale), (int)(position.Y - texture.Height / 2 * scale),
                                                    (int)(texture.Width * scale), (int)(texture.Height * scale));

            //for collisions.. skip every other check
            if (updater > 0)
            {
                updater = updater + 1;
                if (updater > 0)
                {
                    updater = 0;
                }
            }
            else
            {
                updater = updater + 1;
            }
        }
        public override void HandleCollisions()
        {
            // Player contact is tested only on frames where updater is 0, and either the legs or
            // the body hitbox counts as a hit.
            if (updater == 0)
            {
                if (this.boundingRectangle.Intersects(level.Player.LegsHitBoxRectangle) || this.boundingRectangle.Intersects(level.Player.BodyHitBoxRectangle))
                {
                    level.Player.OnKilled("GunShip");
                }
            }
            //Collisions with the tile map
            Rectangle bounds = boundingRectangle;
            // Right and Bottom lie one past the last pixel, so they use Ceiling minus 1. If tiles
            // were 40 wide, Left 50 and Right 120 give tiles 1 through 2.
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling((float)(bounds.Right) / Tile.Width) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling((float)(bounds.Bottom) / Tile.Height) - 1;

            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = level.GetCollision(x, y);
                    if (collision != TileCollision.Passable)
                    {   //collision with the wall :(
                        Rectangle tileBounds = level.GetBounds(x, y);
                        Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);
                        // A zero depth means the rectangles only touch, so the tile is skipped.
                        if (depth != Vector2.Zero)
                        {
                            float absDepthX = Math.Abs(depth.X);
                            float absDepthY = Math.Abs(depth.Y);

                            // The smaller penetration axis decides the hit; a shallower or equal
                            // vertical overlap counts as a top or bottom hit.
                            if (absDepthY <= absDepthX)
                            {   //bottom of something
                                // velocity.Y starts at zero and is only ever negated here, so
                                // vertical contact is resolved by the position push below, not by
                                // a change of speed.
                                velocity.Y = -velocity.Y;
                                tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);
                                // tilePosition is in tile units, so the clank plays only while the
                                // ship lies within the level's left, right, top and bottom bounds.
                                if (level.left <= tilePosition.X && tilePosition.X <= level.right && level.top <= tilePosition.Y && level.bottom >= tilePosition.Y)
                                {
                                    playSound();
                                }
                            }
                            else if (absDepthY > absDepthX)
                            {   //side
                                velocity.X = -velocity.X;
                                // tilePosition here holds whatever value was last stored, from
                                // Draw or an earlier vertical hit.
                                if (level.left <= tilePosition.X && tilePosition.X <= level.right && level.top <= tilePosition.Y && level.bottom >= tilePosition.Y)
                                {
                                    playSound();
                                }
                            }

                            // Platform tiles reverse velocity but are never pushed out; only
                            // impassable tiles move the ship.
                            if (absDepthY <= absDepthX || collision == TileCollision.Platform)
                            {   //if we crossed the top of a tile, we are on the ground
                                if (collision == TileCollision.Impassable)
                                {
                                    // Pushes the ship by twice the vertical depth and stops after
                                    // this one tile, leaving further overlaps to later frames;
                                    // boundingRectangle is rebuilt on the next Update.
                                    this.position = new Vector2(position.X, position.Y + depth.Y * 2);
                                    bounds = boundingRectangle;
                                    return;
                                }
                            }
                            else if (collision == TileCollision.Impassable) //ignore platforms
                            {   //ignore left or right on this one
                                // Pushes the ship out sideways by exactly the overlap and stops
                                // checking further tiles for this frame.
                                this.position = new Vector2(position.X + depth.X, position.Y);
                                bounds = boundingRectangle;
                                return;
                            }
                        }
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            //first check if the enemy is visible
            tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);

            // Skips drawing when the ship lies more than one tile outside the level's left, right,
            // top or bottom bounds, which are compared in tile units.
            if (level.left - 1 > tilePosition.X)
            {
                return;
            }
            if (tilePosition.X > level.right + 1)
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

            if (firing)
            {
                // Both textures share origin, scale and layer depth 0.88, so swapping them during
                // a shot does not shift the sprite.
                spriteBatch.Draw(textureFiring, position, null, color, rotation, origin, scale, SpriteEffects.None, .88f);
            }
            else
            {
                spriteBatch.Draw(texture, position, null, color, rotation, origin, scale, SpriteEffects.None, .88f);
            }
        }
    }
}
