using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Utility;

namespace PriraRia
{
    class GunShipProjectile : BaseObstacle
    {
        #region Fields
        float rotationSpeed = MathHelper.TwoPi;
        float rotation;
        Vector2 velocity = Vector2.Zero;
        float scale = 0.6f;

        float sign;

        Vector2 subtract;
        Vector2 playerPosition;
        Vector2 towardsWell;
        Vector2 towardsWellUnitVec;

        //timing for collisions
        int updater;

        //setting type for shooting at
        bool grav;
        bool beginUpdating;

        //time
        float hitWallTimer = 0;
        bool hitWall = false;
        bool constantSpin = false;

        //GravitiyStrengths
        Vector2 maxForce = new Vector2(300, 300);
        float gravStrength = 650;
        float antiGravStrength = -650;

        #endregion
        #region Initialisation
        
        //Contructor
        public GunShipProjectile(Level level, Vector2 position, bool grav, Vector2 Velocity)
            : base(level, position)
        {
            this.grav = grav;
            updater = level.random.Next(2);
            velocity = Velocity;

            LoadContent();
        }

        //Contructor
        public GunShipProjectile(Level level, Vector2 position, bool grav, Vector2 Velocity, bool AltSpawnPathway)
            : base(level, position)
        {
            this.grav = grav;
            updater = level.random.Next(2);
            velocity = Velocity;

            LoadContent();
            this.Reset(position, Velocity, grav);
        }

        public override BaseObstacle Create(Vector2 newPosition, float rotation)
        {
            updater = level.random.Next(2);
            constantSpin = true;

            basePosition = newPosition;
            this.rotation = rotation;

            Vector2 RotationV = new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));

            //this is the starting direction for the Velocity
            velocity = RotationV * 183;
            ////this is where the projectile will start
            position = basePosition + (RotationV * 3);

            Reset(this.position, this.velocity, false);

            return this;
        }

        public override void Reset(Vector2 position, Vector2 Velocity, bool grav)
        {
            this.grav = grav; // This determines rendering gold or regular renders rendering
            this.velocity = Velocity;

            this.position = position;

            this.beginUpdating = true;
        }

        

        void playSound()
        {
            int sound = level.random.Next(4);

            if (sound == 0)
            {
                this.level.game.clank1.Play(0.5f, 0, 0);
            }
            else if (sound == 1)
            {
                this.level.game.clank2.Play(0.5f, 0, 0);
            }
            else if (sound == 2)
            {
                this.level.game.clank3.Play(0.5f, 0, 0);
            }
            else
            {
                this.level.game.clank4.Play(0.5f, 0, 0);
            }

        }


        /// <summary>
        /// Loads the graphics for the projectile obstacle
        /// </summary>
        public void LoadContent()
        {
            //establish sign for rotation of Fall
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
            {
                texture = level.Content.Load<Texture2D>("Sprites/Bullet/Projectile");
            }
            else
            {
                texture = level.Content.Load<Texture2D>("Sprites/Bullet/ProjectileGold");
            }

            //begin in the center
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            this.position = basePosition;
        }

        #endregion
        #region Update

        public override void Update(GameTime gameTime)
        {
            //if returning to center, dont update to avoid rotation collision errors
            if (this.beginUpdating)
            {
                //only update if close enough
                playerPosition = level.Player.Position;
                Vector2.Subtract(ref this.position, ref playerPosition, out subtract);
                if (Math.Abs(subtract.X) > 37 * Tile.Width)
                {
                    return;
                }
                if (Math.Abs(subtract.Y) > 37 * Tile.Height)
                {
                    return;
                }

                //left and right walls
                for (int z = 0; z < level.behindObstacles.Count; z++)
                {
                    //left wall and bullet touch
                    if (hitWall == false)
                    {
                        if (this.boundingRectangle.Intersects(level.behindObstacles[z].boundingRectangle))
                        {
                            this.velocity.X = this.velocity.X * -1;
                            hitWall = true;
                        }
                    }

                }
                //hit wall time capper
                if (hitWall == true)
                {
                    hitWallTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                if (hitWallTimer > 0.05f)
                {
                    hitWallTimer = 0;
                    hitWall = false;
                }


                if (constantSpin == true)
                {
                    this.rotation += rotationSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                {
                    //This weird math makes them rotate at the same speed as always, but they take
                    //into account for scale, which helps the real velocity of the rotation on the
                    //surface to have its real proper linear speed.
                    this.rotation = rotation + rotationSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds * (this.velocity.X / 130);
                }


                this.position = this.position + (velocity * (float)gameTime.ElapsedGameTime.TotalSeconds);

                //called every frame, this is the hitbox for the projectile
                this.boundingRectangle = new Rectangle(
                    (int)(this.position.X - (this.texture.Width / 2) * this.scale), //Left
                    (int)(this.position.Y - (this.texture.Height / 2) * this.scale), // Top
                    (int)(this.texture.Width * this.scale), // Width
                    (int)(this.texture.Height * this.scale)); //height


                //only update based on the update cycle
                if (updater > 0)
                {
                    updater++;
                    if (updater > 0)
                    {
                        updater = 0;
                    }
                    return;
                }
                updater++;

                //update for level gravity
                if (grav)
                {
                    UpdateGravSpikeBall(gameTime);

                    //size check to guarentee always moving
                    if (this.velocity.Length() < this.standardVelocity)
                    {
                        Vector2.Multiply(ref this.velocity, 1.1f, out this.velocity);
                    }
                }


            }

        }

        #endregion
        #region GravityUpdate

        void UpdateGravSpikeBall(GameTime gameTime)
        {
            
            ///do velocity increment
            ///Mass becomes one and we can just add increments
            foreach (GravWell well in level.gravWells)
            {
                this.velocity += UpdatePerWell(well) * 2;
            }
            foreach (GravWell well in level.antiWells)
            {
                this.velocity += UpdatePerWell(well) * 2;
            }
            foreach (GravWell well in level.enemyGravWells)
            {
                this.velocity += UpdatePerWell(well) * 2;
            }

            GravLimits();

            
        }

        void GravLimits()
        {
            //limits Max, and adds to the MaxSpeed force in the direction

            //magnitude MUST BE LIMITED and it caps off at the maximum force
            if (Math.Abs(this.velocity.X) > maxForce.X)
            {
                if (this.velocity.X > 0)
                {
                    this.velocity.X = maxForce.X;
                }
                else
                {
                    this.velocity.X = -maxForce.X;
                }
            }
            if (Math.Abs(this.velocity.Y) > maxForce.Y)
            {
                if (this.velocity.Y > 0)
                {
                    this.velocity.Y = maxForce.Y;
                }
                else
                {
                    this.velocity.Y = -maxForce.Y;
                }
            }
        }

        Vector2 UpdatePerWell(GravWell well)
        {
            //'material'
            //Velocity is "after" velocity of this frame
            Vector2 WellVelocity = Vector2.Zero;

            // Determine the direction the projectile needs to move
            // There is no such thing as negative mass or negative N
            //distance can't be zero either, don't make a gravwell at 0,0


            //the large radius of the Gravitywell force
            Circle circle = new Circle(well.position, 300);

            //center target circle of gravity wells
            Circle circle2 = new Circle(well.position, 15);
            bool withinCenter = false;
            if (well.gravityType == 1)
            {
                if ((circle2.Intersects(this.boundingRectangle) || circle2.Contains(this.boundingRectangle)))//gravity
                {
                        withinCenter = true;
                }
            }

            //only if intersects
            if (circle.Intersects(this.boundingRectangle) || circle.Contains(this.boundingRectangle))
            {
                if (!withinCenter)
                {
                    //we have to do a lot of distance checks
                    //for force and stuff
                    float distFromWell = Vector2.Distance(well.position, this.position);

                        //this is B-A
                        Vector2.Subtract(ref well.position, ref this.position, out towardsWell);
                        towardsWellUnitVec = new Vector2(towardsWell.X / towardsWell.Length(), towardsWell.Y / towardsWell.Length());

                        //updating Velocity which will be added after collision detection
                        if (well.gravityType == 1)
                        {
                            WellVelocity = (1 / (float)Math.Pow(distFromWell, 1)) * (this.gravStrength)
                                * towardsWellUnitVec;
                        }
                        else if (well.gravityType == 2)
                        {
                            WellVelocity = (1 / (float)Math.Pow(distFromWell, 1)) * (this.antiGravStrength)
                            * towardsWellUnitVec;
                        }
                }

            }

            return WellVelocity;
        }

        #endregion
        #region CollisionDetection

        public override void HandleCollisions()
        {
            //different from platform as there will be no cutting in half or anything, just hit or miss

            if (updater == 0)
            {
                // overlap Collision Detection, only kill if the projectile hits the player
                if (this.boundingRectangle.Intersects(level.Player.LegsHitBoxRectangle) || this.boundingRectangle.Intersects(level.Player.BodyHitBoxRectangle))
                {
                    level.Player.OnKilled("Projectile");
                }
            }

        }
        #endregion
        #region Draw
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            //draw if within drawing area

            //added condition here for the alt functioning
            if (beginUpdating)
            {
                tilePosition =new Vector2((position.X / Tile.Width), (position.Y / Tile.Height));

                if (level.left-1 > tilePosition.X)
                {
                    return;
                }

                if (tilePosition.X > level.right+1)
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

                spriteBatch.Draw(texture, position, null, this.color, rotation, origin, scale, SpriteEffects.None, 0.89f);
            }

        }
        #endregion
    }
}
