/*
 * A word sprite that acts as a movable obstacle: its word type picks the texture, gravity wells
 * push it, it carries a player standing on it, and it bounces off solid tiles. Update rebuilds the
 * bounding rectangle around basePosition and adds each well's pull to the persistent
 * PlatformVelocity. It then applies friction and a speed cap, moves basePosition and shifts the
 * player by the same step. HandleCollisions reverses and doubles velocity on the shallower overlap
 * axis and pushes the word out of the tile. Move is a separate timed slide driven by an
 * interpolator.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Utility;

namespace PriraRia
{
    class Words : BaseObstacle
    {
        public LaserParticleEffect laserEffect;
        /// <summary>
        /// This persists between frames. Each Update adds well pulls and then multiplies by 0.95,
        /// so with no well in range it decays by 5% per frame instead of stopping.
        /// </summary>
        Vector2 PlatformVelocity = Vector2.Zero;
        private string end;
        private float rotation;
        private float sign;
        private WordType wordType;
        private bool startFallSequence;

        public Words(Level level, Vector2 position, int Word) : base(level, position)
        {
            // The integer is cast straight to WordType. A value with no named member matches no
            // case in LoadContent.
            wordType = (WordType)Word;
            LoadContent();
        }

        /// <summary>
        /// Bounce latch: after an axis reverses velocity, its flag blocks another reversal on that
        /// axis until bounced has counted through the next HandleCollisions call.
        /// </summary>
        private bool bouncedX;
        private bool bouncedY;
        private float bounced;
        
        /// <summary>
        /// A random layer offset from 0 to 0.009 in steps of 0.001. Draw adds it to 0.8, so
        /// overlapping words keep slightly different draw orders.
        /// </summary>
        private float depth;

        public void LoadContent()
        {
            depth = level.random.Next(10);
            depth = depth * 0.001f;
            if (level.random.Next(2) > 0)
            {
                sign = 1f;
            }
            else
            {
                sign = -1f;
            }

            color = Color.White;

            switch (wordType)
            {
                case WordType.newGame:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/newGame");
                    break;
                case WordType.Continue:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/continue");
                    break;
                case WordType.Win:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/youWon");
                    break;
                case WordType.Art:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Art");
                    break;
                case WordType.Design:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Design");
                    break;
                case WordType.Music:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Music");
                    break;
                case WordType.Programming:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Programming");
                    break;
                case WordType.Mibelio:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/AlexMorgan");
                    break;
                case WordType.GalroMex:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/JordanK");
                    break;
                case WordType.Ian:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/ChrisB");
                    break;
                case WordType.DPSF:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/DPSF");
                    break;
                case WordType.MibelioGame:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/AlexMorganGame");
                    break;
                case WordType.Ali:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Taylor");
                    break;
                case WordType.Prinomex:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/CaseyLane");
                    break;
                case WordType.Backgrounds:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Backgrounds");
                    break;
                case WordType.Sound:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Sound");
                    break;
                case WordType.Normal:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Normal");
                    break;
                case WordType.Hard:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Hard");
                    break;
                case WordType.OneToFive:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/1to5");
                    break;
                case WordType.FiveToTen:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/5to10");
                    break;
                case WordType.TenToFifteen:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/10to15");
                    break;
                case WordType.FifteenToTwenty:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/15to20");
                    break;
                case WordType.TwentyToTwentyFive:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/20to25");
                    break;
                case WordType.WelreRel:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Robin");
                    break;
                case WordType.Freesound:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Freesound");
                    break;
                case WordType.Bratatec:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Northwind");
                    break;
                case WordType.Seldaza:
                    texture = level.Content.Load<Texture2D>("Sprites/Words/Halvard");
                    break;
                // Types with no case leave texture as it was before this call.
                default:
                    break;
            }

            // The origin is the texture centre, for example (100, 30) for a 200 by 60 sprite, so
            // basePosition names the word's centre.
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
        }
        
        public override void Update(GameTime gameTime)
        {
            position = basePosition;
            // The rectangle is built from basePosition before this frame's movement, so the player
            // checks in applyGravWellForces use where the word was.
            boundingRectangle = new Rectangle((int)basePosition.X - (int)origin.X, (int)basePosition.Y - (int)origin.Y, texture.Width, texture.Height);

            UpdateGravPlatform(gameTime);

            base.Update(gameTime);
        }

        private void UpdateGravPlatform(GameTime gameTime)
        {
            // The three well lists all add into the same velocity. C# evaluates the call before it
            // reads PlatformVelocity, so any damping done inside UpdateGravPlatformPerWell already
            // counts in the same sum.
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



            PlatformVelocity = GravPlatformLimits(PlatformVelocity);

            applyGravWellForces(PlatformVelocity, gameTime);
        }

        private void applyGravWellForces(Vector2 Velocity, GameTime gameTime)
        {
            // Turns pixels per second into this frame's step: 300 at 1/60 second moves 5 pixels.
            // Velocity is a copy of the struct, so changes below leave PlatformVelocity unchanged.
            Velocity *= (float)gameTime.ElapsedGameTime.TotalSeconds;
            basePosition += Velocity;

            // Carries the player by the full step when their feet are within 10 pixels of the
            // word's top and their X lies strictly between its left and right edges.
            if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 10 && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right)
            {
                level.Player.Position = new Vector2(level.Player.Position.X + Velocity.X, level.Player.Position.Y + Velocity.Y);
            }

            if (Velocity.Y < 0)
            {
                if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 5 && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right)
                {
                    // Velocity.Y is negative here. For a step of -5, Math.Floor(-2.5) is -3, so Y
                    // grows by 3 after the -5 carry above, which always applies inside this
                    // narrower window, for a net of -2.
                    level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y - (float)Math.Floor(Velocity.Y / 2));

                    if (level.Player.jumpTime > 0f)
                    {
                        // While jumpTime is positive, a step of -5 gives NormalJumpLaunchVelocity
                        // minus 250.
                        level.Player.JumpLaunchVelocity = level.Player.NormalJumpLaunchVelocity + 50 * Velocity.Y;
                    }
                }
            }
            else if (Velocity.Y > 0)
            {
                if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 15 && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right)
                {

                    // Steps under 1 pixel become 2 (0.4 becomes 2), so a slowly sinking word still
                    // moves the player within the wider 15-pixel window.
                    if (Velocity.Y < 1f)
                    {
                        Velocity.Y = 2;
                    }

                    level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y + Velocity.Y);
                }
            }
        }

        private Vector2 GravPlatformLimits(Vector2 Velocity)
        {
            Vector2 MaxVelocity = new Vector2(300f, 300f);
            float friction = 0.95f;

            // Friction comes first, then each axis is clamped to ±300 on its own: (400, -10)
            // becomes (380, -9.5) and then (300, -9.5).
            Velocity *= friction;
            

            if (Math.Abs(Velocity.X) > MaxVelocity.X)
            {
                if (Velocity.X > 0)
                {
                    Velocity.X = MaxVelocity.X;
                }
                else
                {
                    Velocity.X = -MaxVelocity.X;
                }
            }

            if (Math.Abs(Velocity.Y) > MaxVelocity.Y)
            {
                if (Velocity.Y > 0)
                {
                    Velocity.Y = MaxVelocity.Y;
                }
                else
                {
                    Velocity.Y = -MaxVelocity.Y;
                }
            }

            return Velocity;
        }

        /// <summary>
        /// Returns one well's contribution for this frame. Within 575 pixels, a type 1 well pulls
        /// toward its centre and a type 2 well pushes away, each with a magnitude of 3250 divided
        /// by the distance, so at 325 pixels the word gains 10. Any other type adds nothing.
        /// </summary>
        private Vector2 UpdateGravPlatformPerWell(GravWell well)
        {
            Vector2 wellVelocity = Vector2.Zero;
            float grav = 3250.0f;
            float inverseGrav = -3250.0f;
            Circle gravWellCircle = new Circle(well.position, 575);
            Circle wellCircle = new Circle(well.position, 15.0f);

            bool zeroVelocity = false;

            if (well.gravityType == 1)
            {
                // Inside the 15-pixel core of a type 1 well, the stored velocity is scaled to
                // almost zero and no pull is returned, so the word nearly stops there.
                if (wellCircle.Intersects(boundingRectangle) || wellCircle.Contains(boundingRectangle))
                {
                    zeroVelocity = true;
                    PlatformVelocity *= 0.0000000001f;
                }
            }

            if (gravWellCircle.Intersects(boundingRectangle) || gravWellCircle.Contains(boundingRectangle))
            {
                if (!zeroVelocity)
                {
                    // Distance is measured from position, while the range test above uses the
                    // whole rectangle, so any part touching the 575-pixel circle brings the word
                    // in range.
                    float distance = Vector2.Distance(well.position, position);
                    Vector2 Direction = well.position - position;

                    if (well.gravityType == 1)
                    {
                        wellVelocity = (1f / ((float)Math.Pow((distance), 1))) * grav * new Vector2(Direction.X / Direction.Length(), Direction.Y / Direction.Length());
                    }
                    else if (well.gravityType == 2)
                    {
                        wellVelocity = (1f / ((float)Math.Pow((distance), 1))) * inverseGrav * new Vector2(Direction.X / Direction.Length(), Direction.Y / Direction.Length());
                    }
                }
            }
            return wellVelocity;
        }

        public override void Move(Vector2 tiles, float time, GameTime gameTime, Action<BaseObstacle> runWhenComplete)
        {
            // Converts tiles to pixels and then to a constant speed: 3 tiles over 2 seconds is 1.5
            // tile widths per second.
            float xLength = tiles.X * Tile.Width;
            float yLength = tiles.Y * Tile.Height;

            float xVelocity = xLength / time;
            float yVelocity = yLength / time;

            // Each step adds speed times the elapsed seconds from gameTime, moving X before the
            // player checks and Y after them.
            level.game.interpolators.Create(0f, 1f, time, s =>
            {
                basePosition.X += xVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 5 && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right)
                {
                    level.Player.Position = new Vector2(level.Player.Position.X + xVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds, level.Player.Position.Y + yVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds);
                }
                if (yVelocity < 0)
                {
                    // When this 9-pixel check and the 5-pixel carry above both pass, their
                    // vertical steps combine: a rising move cancels, and the falling branch below
                    // moves the player twice the step.
                    if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 9 && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right)
                    {
                        level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y - yVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds);
                    }
                }
                else if (yVelocity > 0)
                {
                    if (Math.Abs(boundingRectangle.Top - level.Player.BoundingRectangle.Bottom) < 9 && level.Player.Position.X > boundingRectangle.Left && level.Player.Position.X < boundingRectangle.Right)
                    {
                        level.Player.Position = new Vector2(level.Player.Position.X, level.Player.Position.Y + yVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds);
                    }
                }
                basePosition.Y += yVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds;
                
            }, end =>
            {
                // runWhenComplete may be null. When it is given, it receives this word after the
                // interpolation ends.
                if (runWhenComplete != null)
                {
                    runWhenComplete(this);
                }
            });
        }

        public override void HandleCollisions()
        {
            // After a bounce sets bounced to 0, the next call raises it to 1. The call after that
            // sees 1, clears both flags and leaves bounced at 1.
            if (bouncedX || bouncedY)
            {
                if (bounced == 1f)
                {
                    bouncedX = false;
                    bouncedY = false;
                    bounced = 0f;
                }
                bounced += 1f;
            }

            Rectangle bounds = boundingRectangle;
            // The Ceiling minus 1 leaves out a tile that the right or bottom edge only touches: a
            // right edge at exactly two tile widths gives rightTile 1.
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            for (int y = topTile; y <= bottomTile; y++)
            {
                for (int x = leftTile; x <= rightTile; x++)
                {
                    TileCollision collision = level.GetCollision(x, y);
                    if (collision != TileCollision.Passable)
                    {
                        Rectangle tileBounds = level.GetBounds(x, y);
                        Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);
                        if (depth != Vector2.Zero)
                        {
                            float absDepthX = Math.Abs(depth.X);
                            float absDepthY = Math.Abs(depth.Y);
                            // The shallower overlap is treated as the contact axis, with ties
                            // going to Y. That axis's velocity is reversed and doubled, so 120
                            // becomes -240.
                            if (absDepthY <= absDepthX)
                            {
                                if (!bouncedY)
                                {
                                    PlatformVelocity.Y = -PlatformVelocity.Y * 2;
                                    bouncedY = true;
                                    bounced = 0f;
                                }
                            }
                            else
                            {
                                if (!bouncedX)
                                {
                                    PlatformVelocity.X = -PlatformVelocity.X * 2;
                                    bouncedX = true;
                                    bounced = 0f;
                                }
                            }

                            // Only impassable tiles move the word, by twice the depth rounded up:
                            // -3.4 gives Math.Ceiling(-6.8), which is -6. Platform tiles change
                            // velocity above but do not move the word. The method returns after
                            // the first resolved tile.
                            if (absDepthY <= absDepthX || collision == TileCollision.Platform)
                            {
                                // Resolve the collision along the Y axis.
                                if (collision == TileCollision.Impassable)
                                {
                                    basePosition = new Vector2(basePosition.X, basePosition.Y + (int)Math.Ceiling(depth.Y * 2));
                                    bounds = boundingRectangle;
                                    return;
                                }
                            }
                            else if (collision == TileCollision.Impassable) // Ignore platforms.
                            {
                                // Resolve the collision along the X axis.
                                basePosition = new Vector2(basePosition.X + (int)Math.Ceiling(depth.X * 2), basePosition.Y);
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
            tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);
            // Skips drawing when the word is more than 5 tiles outside the range from level.left
            // to level.right.
            if (level.left > tilePosition.X + 5)
            {
                return;
            }
            if (tilePosition.X - 5 > level.right)
            {
                return;
            }
            
            // The layer depth runs from 0.800 to 0.809, and fade is used as the alpha.
            spriteBatch.Draw(texture, position, default(Rectangle?), new Color(color, fade), rotation, origin, 1f, SpriteEffects.None, 0.8f + depth);
        }

        private float fade = 1.0f;
    }
}
