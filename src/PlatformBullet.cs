using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Utility;
using DPSF;

namespace PriraRia
{
    class PlatformBullet : BaseObstacle
    {
        float fade = 1;
        #region Fields

        //Defining strings
        string end;
        Vector2 PlatformVelocity = Vector2.Zero;
        float rotation;
        bool dissolving = false;
        bool startFallSequence = false;
        float sign;

        //time
        float time = 0;
        float hitWallTimer = 0;
        bool hitWall = false;

        #endregion
        #region Initialisation
        
        public PlatformBullet(Level level, Vector2 position, float rotation, string platformType)
            : base(level, position)
        {
            type = platformType + "platformBullet";
            this.rotation = rotation;
            LoadContent();
        }

        public PlatformBullet(Level level, Vector2 position, float rotation, string platformType, float bulletSpeed)
            : base(level, position)
        {
            type = platformType + "platformBullet";
            this.rotation = rotation;
            this.standardVelocity = bulletSpeed;
            LoadContent();
        }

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

            ///gravitation
            if (type == "gravityplatformBullet")
            {
                color = Color.Gold;
            }

            //gravityDissolve
            if (type == "gravdissolveplatformBullet")
            {
                color = Color.YellowGreen;
            }

            texture = level.Content.Load<Texture2D>("Sprites/Platform/platform");

            //begin in the center
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            position = basePosition;

        }

        public override BaseObstacle Create(Vector2 newPosition, float rotation)
        { 
            time = 0;
            fade = 1;

            if (type == "gravdissolveplatformBullet")
            {
                color = Color.YellowGreen;
                dissolving = false;
            }

            basePosition = newPosition;
            this.rotation = rotation;

            Vector2 RotationV = new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));

            //this is the starting direction for the Velocity
            PlatformVelocity = RotationV * this.standardVelocity;

            //this is the spot where the platform will start
            position = basePosition + (RotationV * 3);

            return this;
        }

        public override BaseObstacle Create(Vector2 newPosition, float rotation, float bulletSpeed)
        {
            time = 0;
            fade = 1;

            if (type == "gravdissolveplatformBullet")
            {
                color = Color.YellowGreen;
                dissolving = false;
            }

            this.standardVelocity = bulletSpeed;

            basePosition = newPosition;
            this.rotation = rotation;

            Vector2 RotationV = new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));

            //this is the starting direction for the Velocity
            PlatformVelocity = RotationV * this.standardVelocity;

            //this is the spot where the platform will start
            position = basePosition + (RotationV * 3);

            return this;
        }

        #endregion
        #region Update

        public override void Update(GameTime gameTime)
        {
            boundingRectangle = new Rectangle((int)position.X - 62, (int)position.Y - 10, 124, 21);

            time += (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 RotationV = new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));

            if (type == "gravityplatformBullet" || type == "gravdissolveplatformBullet")
            {
                UpdateGravPlatform(gameTime);

                //size check to guarentee always moving
                if (Math.Abs(PlatformVelocity.Length()) < standardVelocity)
                {
                    PlatformVelocity *= 1.2f;
                }
            }

            //dissolving check
            if (type == "gravdissolveplatformBullet" && dissolving == false)
            {
                checkIfDissolve();
            }

            if (type == "normalplatformBullet")
            {
                //The Platform Velocity is constant, not affected by time
                PlatformVelocity = RotationV * this.standardVelocity;

                //Speed is determined by standard velocity and the passing of time
                position = position + (PlatformVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds);

                //update Player position if player on top of platform
                updatePlayerOnPlatformPosition(gameTime);
            }

            base.Update(gameTime);
        }

        void checkIfDissolve()
        {
            if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 9
                && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right
                && level.Player.IsOnGround == true || time > 3.8f)
            {
                dissolving = true;

                level.game.interpolators.Create(0, 1, 2, InterpolatorScales.Quadratic, (Interpolator a) =>
                {
                    color = DPSFHelper.LerpColor(Color.YellowGreen, Color.Tomato, a.Value);

                }, (Interpolator end) =>
                {
                    color = Color.Tomato;

                    level.game.timers.Create(0.5f, false, (Timer b) =>
                        {
                            FadeOut(0.4f, (BaseObstacle obstacle) =>
                            {
                                level.obstacles.Remove(this);
                            });
                        });

                });
            }
        }

        void updatePlayerOnPlatformPosition(GameTime gameTime)
        {
            float Ysign = PlatformVelocity.Y;
            float Xsign = PlatformVelocity.X;

            //takes care of X1 movement with platform
            if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 5
                && level.Player.Position.X > boundingRectangle.Left - 4 && level.Player.Position.X < boundingRectangle.Right + 4)
            {
                //move the player with the platform
                level.Player.Position = new Vector2(level.Player.Position.X
                    + Xsign * (float)gameTime.ElapsedGameTime.TotalSeconds,
                    level.Player.Position.Y + Ysign * (float)gameTime.ElapsedGameTime.TotalSeconds);
            }

            //takes care of Y movement with platform
            if (Ysign < 0)
            {
                if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 9 
                    && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right)
                {
                    //when it goes downwards
                    //move the player with the platform
                    level.Player.Position = new Vector2(level.Player.Position.X,
                    level.Player.Position.Y - (Ysign * (float)gameTime.ElapsedGameTime.TotalSeconds));
                }
            }
            else if (Ysign > 0)
            {
                if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 9
                    && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right)
                {
                    //when it goes upwards
                    //move the player with the platform
                    level.Player.Position = new Vector2(level.Player.Position.X,
                    level.Player.Position.Y + (Ysign * (float)gameTime.ElapsedGameTime.TotalSeconds));
                }
            }

        }

        #endregion
        #region GravPlatform Math Section

        void UpdateGravPlatform(GameTime gameTime)
        {
            //cur vel will be applied after
            //only can be applied if no walls in the way
            //must be multiplied by x and y positions for velocity
            
            ///do velocity increment
            ///Mass becomes one and we can just add increments
            foreach (GravWell well in level.gravWells)
            {
                PlatformVelocity = UpdateGravPlatformPerWell(well) + PlatformVelocity;
            }
            foreach (GravWell well in level.antiWells)
            {
                PlatformVelocity = UpdateGravPlatformPerWell(well) + PlatformVelocity;
            }
            foreach (GravWell well in level.enemyGravWells)
            {
                PlatformVelocity = UpdateGravPlatformPerWell(well) + PlatformVelocity;
            }

            ///DO WALL COLLISION DETECTIOn
            for (int z = 0; z < level.behindObstacles.Count; z++)
            {
                //left wall and bullet touch
                if (hitWall == false)
                {
                    if (this.boundingRectangle.Intersects(level.behindObstacles[z].boundingRectangle))
                    {
                        PlatformVelocity.X = PlatformVelocity.X * -1;
                        hitWall = true;
                    }
                }

            }
            ///hit wall time capper
            if (hitWall == true)
            {
                hitWallTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            if (hitWallTimer > 0.05f)
            {
                hitWallTimer = 0;
                hitWall = false;
            }

            /// RETURNS A NEW "PLATFORM VELOCITY" and this is then added to the velocity
            PlatformVelocity = GravPlatformLimits(PlatformVelocity);


            applyGravWellForces(PlatformVelocity, gameTime);
        }

        void applyGravWellForces(Vector2 Velocity, GameTime gameTime)
        {
            Velocity *= (float)gameTime.ElapsedGameTime.TotalSeconds;
                //controls platform movement in level
                this.position = this.position + Velocity;

                //moves the player along with platform
                if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 10
                    && level.Player.Position.X > boundingRectangle.Left - 25 && level.Player.Position.X < boundingRectangle.Right + 25)
                {
                    //move the player with the platform
                    level.Player.Position = new Vector2(level.Player.Position.X + Velocity.X, level.Player.Position.Y + Velocity.Y);
                }

                ///movement for pos and neg
                if (Velocity.Y < 0)
                {
                    if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 5
                        && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right)
                    {
                        //move the player with the platform when it goes downwards
                        level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y - (float)Math.Floor(Velocity.Y/2));
                        if(level.Player.jumpTime>0)
                            level.Player.JumpLaunchVelocity = level.Player.NormalJumpLaunchVelocity + (50 * Velocity.Y);
                    }
                }
                else if (Velocity.Y > 0)
                {
                    if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 15
                        && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right)
                    {
                        //move the player with the platform when it goes upwards

                        if (Velocity.Y < 1)
                        {
                            Velocity.Y = 2;
                        }
                        level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y + Velocity.Y);
                    }
                }

        }

        //platform Does NOT speed up like spike will, it will only interact with level gravitation frames
        Vector2 GravPlatformLimits(Vector2 Velocity)
        {
            //limits Max, and adds to the MaxSpeed force in the direction
            Vector2 maxForce = new Vector2(300, 300);
            //dampening system: dampen every cycle
            float dampen = 0.95f;

            //dampen the velocity after gravity is applied
            Velocity = Velocity * dampen;

            //magnitude MUST BE LIMITED and it caps off at the maximum force
            if (Math.Abs(Velocity.X) > maxForce.X)
            {
                if (Velocity.X > 0)
                {
                    Velocity.X = maxForce.X;
                }
                else
                {
                    Velocity.X = -maxForce.X;
                }
            }
            if (Math.Abs(Velocity.Y) > maxForce.Y)
            {
                if (Velocity.Y > 0)
                {
                    Velocity.Y = maxForce.Y;
                }
                else
                {
                    Velocity.Y = -maxForce.Y;
                }
            }

            return Velocity;
        }

        Vector2 UpdateGravPlatformPerWell(GravWell well)
        {
            //'material'
            //PlatformVelocity is "after" velocity of this frame
            Vector2 AfterVelocity = Vector2.Zero;

            // Determine the direction the platform needs to move
            // There is no such thing as negative mass or negative N
            //distance can't be zero either, don't make a gravwell at 0,0

            //GravitiyStrengths
            float GravStrength = 3250;
            float antiGravStrength = -3250; 

            //the large radius of the Gravitywell force
            Circle circle = new Circle(well.position, 575); //400 will cause some acceleration pauses

            //center target circle of gravity wells
            Circle circle2 = new Circle(well.position, 15);
            bool withinCenter = false;
            if (well.gravityType == 1)
            {
                if ((circle2.Intersects(boundingRectangle) || circle2.Contains(boundingRectangle)))//gravity
                {
                        withinCenter = true;
                        this.PlatformVelocity *= 0.0000000001f;
                }
            }

            //only if intersects
            if (circle.Intersects(this.boundingRectangle) || circle.Contains(this.boundingRectangle))
            {
                if (!withinCenter)
                {
                    //we have to do a lot of distance checks
                    float distFromWell = Vector2.Distance(well.position, this.position);

                    //this is B-A
                    Vector2 towardsWell = well.position - this.position;

                    //updating Velocity which will be added after collision detection
                    if (well.gravityType == 1)
                    {
                        AfterVelocity = (1 / (float)Math.Pow(distFromWell, 1)) * (GravStrength)
                            * new Vector2(towardsWell.X / towardsWell.Length(), towardsWell.Y / towardsWell.Length());
                    }
                    else if (well.gravityType == 2)
                    {
                        AfterVelocity = (1 / (float)Math.Pow(distFromWell, 1)) * (antiGravStrength)
                        * new Vector2(towardsWell.X / towardsWell.Length(), towardsWell.Y / towardsWell.Length());
                    }
                }

            }

            return AfterVelocity;
        }

        #endregion
        #region Collision
        
        public override void HandleCollisions()
        {
            if (fade == 0)
            {
                return;
            }

            Rectangle Legs;
            Legs = new Rectangle(level.Player.BoundingRectangle.Left, level.Player.BoundingRectangle.Top + 30,
                level.Player.BoundingRectangle.Width, level.Player.BoundingRectangle.Height - 30);

            if (this.boundingRectangle.Intersects(Legs))
            {
                //taking care of blocks beside and above and under only
                Vector2 depth = boundingRectangle.GetIntersectionDepth(Legs);

                if (depth != Vector2.Zero)
                {
                    //the actual absolute depth of the intersection
                    float absDepthX = Math.Abs(depth.X);
                    float absDepthY = Math.Abs(depth.Y);

                    //resolve the collision alongs the shallowest axis
                    if (absDepthY <= absDepthX)
                    {
                        //check a very bottom level situation, scaled depth
                        if (depth.Y > 0)
                        {
                            if (level.Player.Velocity.Y < -1)
                            {
                                //this takes walls into account
                                return;
                            }
                            else
                            {
                                //jump goes through only if you're touching the bottom as well, throw off Velocity otherwise before the jump is made
                                level.Player.Velocity = new Vector2(level.Player.Velocity.X, 0);
                            }
                        }

                        //TOP COLLISION
                        if (absDepthY <= absDepthX && depth.Y > 0)
                        {
                            //check if previously below the platform, then dont get on
                            if (level.Player.previousBottom >= boundingRectangle.Top)
                            {
                                level.Player.IsOnGround = true;
                            }

                            level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y - depth.Y);
                        }
                    }

                }

                //cache the position of the player for intersection testing
                level.Player.previousBottom = level.Player.BoundingRectangle.Bottom;
            }
        }

        #endregion
        #region Fall

        void beginFall()
        {
            level.game.interpolators.Create(0, 50.265482f, 1, (Interpolator a) =>
            {

                rotation = (float)Math.Sin(a.Value) * 3 * (float)(Math.PI / 180);
                // rotates platform back and forth

            }, (Interpolator end) =>
            {

                Fall();
            });
        }

        void Fall()
        {
             float yMovement = (Tile.Height * 80); //up and down movement distance
             Vector2 originalPosition = this.basePosition;

            level.game.interpolators.Create(0, 1, 10, (Interpolator s) =>
                {
                    

                    basePosition.Y = originalPosition.Y + ((yMovement) * s.Value);

                    rotation = sign * (s.Value * 2 * 2 * (float)Math.PI);
                }, (Interpolator end) =>
                {
                          
                });
        }

        #endregion
        #region Fading

        public override void FadeIn(float time, Action<BaseObstacle> runWhenComplete)
        {
            level.game.interpolators.Create(0, 1, time, (Interpolator a) =>
            {
                fade = a.Value;

            }, (Interpolator end) =>
            {
                //on completion run the passed in function
                if (runWhenComplete != null)
                {
                    runWhenComplete(this);
                }
                
            });
        }

        public override void FadeOut(float time, Action<BaseObstacle> runWhenComplete)
        {
            level.game.interpolators.Create(1, 0, time, (Interpolator a) =>
            {
                fade = a.Value;

            }, (Interpolator end) =>
            {
                //on completion run the passed in function to remove it from the obstacles list

                if(runWhenComplete != null)
                {
                    removed = true;
                    runWhenComplete(this);
                }
            });
        }

        #endregion
        #region Draw

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            //draw if within drawing area

            tilePosition = new Vector2((position.X / Tile.Width), (position.Y / Tile.Height));

            //x draw
            if (level.left > tilePosition.X + 3)
            {
                return;
            }

            if (tilePosition.X - 3 > level.right)
            {
                return;
            }

            //y draw 
            if (level.top > tilePosition.Y + 1)
            {
                return;
            }

            if (level.bottom < tilePosition.Y - 1)
            {
                return;
            }

            //finally draw if inboundes
            //color range 0.879f to 0.880f

            spriteBatch.Draw(texture, position, null, new Color(color, fade), 0, origin, 1f, SpriteEffects.None, 0.879f); 
        }
        #endregion
    }
}
