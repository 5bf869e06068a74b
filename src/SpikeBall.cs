/*
 * Implements a spiked ball that travels in a straight line, bounces off solid tiles and walls, and
 * kills the player on contact. The type string picks vertical or horizontal travel and whether
 * gravity wells bend its path. Update moves the ball and rebuilds its box on every frame but
 * returns before the wall and gravity work on alternate frames. HandleCollisions checks the player
 * only when updater is 0 and then bounces the ball off overlapping tiles. A ball more than 37
 * tiles from the player is frozen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using Utility;

namespace PriraRia
{
	class SpikeBall : BaseObstacle
	{
        private Vector2 velocity = Vector2.Zero;
        private float rotation = 0;
        /// <summary>
        /// The drawn size and the hit box are both 60% of the texture.
        /// </summary>
        private float scale = 0.6f;
        private float sign;
        /// <summary>
        /// Per-axis velocity cap of ±300, applied after the gravity-well contributions are summed.
        /// </summary>
        private Vector2 maxForce = new Vector2(300, 300);
        private Vector2 subtract;

        private Vector2 playerPosition;
        private Vector2 towardsWell;
        private Vector2 towardsWellUnitVec;
        private float gravStrength = 650;
        private float antiGravStrength = -650;

        /// <summary>
        /// Frame-phase toggle between 0 and 1; the constructor starts it at a random value.
        /// </summary>
        private int updater = 0;
        private bool gravType = false;
        private float hitWallTimer;
        private bool hitWall;
        public SpikeBall(Level level, Vector2 position, String BallType)
            : base(level, position)
        {
            type = BallType +"spikeBall";
            updater = level.random.Next(2);
            LoadContent();
        }
        private void playSound()
        {
            // Picks one of four clank sounds at random, each played at volume 0.5 with no pitch or
            // pan change.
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
                default:
                    level.game.clank4.Play(0.5f, 0f, 0f);
                    break;
            }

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
            color = Color.White;
            texture = level.Content.Load<Texture2D>("Sprites/Obstacles/spikeBall");
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            // Up-down balls start moving up and left-right balls start moving left, both at
            // standardVelocity; the grav variants are tinted gold and respond to wells. Any other
            // type keeps zero velocity.
            if (type == "UpDownspikeBall" || type == "UpDowngravspikeBall")
            {
                if (type == "UpDowngravspikeBall") 
                {
                    gravType = true;
                    color = Color.Gold;
                }
                velocity = new Vector2(0, -standardVelocity);
            }
            if (type == "LeftRightspikeBall" || type == "LeftRightgravspikeBall")
            {
                if (type == "LeftRightgravspikeBall")
                {
                    gravType = true;
                    color = Color.Gold;
                }
                velocity = new Vector2(-standardVelocity, 0);
            }

            // position starts at basePosition and is afterwards changed only by Update and by
            // collision pushes.
            position = basePosition;


        }


        public override void Update(GameTime gameTime)
        {
            playerPosition = level.Player.Position;
            Vector2.Subtract(ref position, ref playerPosition, out subtract);

            // don't update if it's far away from the player
            if (Math.Abs(subtract.X) > 37 * Tile.Width)
            {
                // Freezing here also stops the bounding box from being rebuilt, so
                // HandleCollisions keeps using the last box.
                return;
            }
            if (Math.Abs(subtract.Y) > 37 * Tile.Height)
            {
                return;
            }

            position += (velocity * (float)gameTime.ElapsedGameTime.TotalSeconds);
            // The box is the scaled texture centred on position; e.g. a 100-pixel texture gives a
            // 60 by 60 box starting at position - 30.
            boundingRectangle = new Rectangle((int)(position.X - (texture.Width / 2) * scale), (int)(position.Y - (texture.Height / 2) * scale), (int)(texture.Width * scale), (int)(texture.Height * scale));

            // With updater at 1, the frame only moves the ball, sets updater to 0 and returns;
            // with updater at 0, it sets updater to 1 and runs the wall and gravity checks.
            // HandleCollisions reads the value left here.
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
            // The first overlap with a behind obstacle reverses horizontal velocity; further
            // reversals wait until hitWallTimer passes 0.05 seconds.
            for (int i = 0; i < level.behindObstacles.Count; i++)
            {
                if (!hitWall)
                {
                    if (boundingRectangle.Intersects(level.behindObstacles[i].boundingRectangle))
                    {
                        velocity.X = velocity.X * -1;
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
            // A gravity ball whose speed is below standardVelocity is sped up by 10% per full
            // update, after GravLimits; e.g. a speed of 100 becomes 110.
            if (gravType)
            {
                UpdateGravSpikeBall(gameTime);
                if (velocity.Length() < standardVelocity)
                {
                    Vector2.Multiply(ref velocity, 1.1f, out velocity);
                }
            }

        }


        /// <summary>
        /// Unlike the platform, velocity here is not damped, and each well's contribution is
        /// doubled before the per-axis clamp.
        /// </summary>
        private void UpdateGravSpikeBall(GameTime gameTime)
        {
            foreach (GravWell well in level.gravWells)
            {
                velocity += UpdatePerWell(well) *2;
                    
            }
            foreach (GravWell well in level.antiWells)
            {
                velocity += UpdatePerWell(well) *2;
            }
            foreach (GravWell well in level.enemyGravWells)
            {
                velocity += UpdatePerWell(well) *2;
            }
            GravLimits();


        }
        private void GravLimits()
        {
            if (Math.Abs(velocity.X) > maxForce.X)
            {
                if (velocity.X > 0)
                {
                    velocity.X = maxForce.X;
                }
                else
                {
                    velocity.X = -maxForce.X;
                }
            }
            if (Math.Abs(velocity.Y) > maxForce.Y)
            {
                if (velocity.Y > 0)
                {
                    velocity.Y = maxForce.Y;
                }
                else
                {
                    velocity.Y = -maxForce.Y;
                }
            }
        }
        /// <summary>
        /// Within a 300-pixel reach, a gravity well adds 650 / distance toward itself and an anti
        /// well adds the same amount away; e.g. at 130 pixels that is 5, which the caller doubles
        /// to 10. Inside the 15-pixel core of a gravity well nothing is added, and the current
        /// velocity is kept.
        /// </summary>
        private Vector2 UpdatePerWell(GravWell well)
        {
            Vector2 toAdd = Vector2.Zero;
            Circle wellRadius = new Circle(well.position, 300);
            Circle wellCenter = new Circle(well.position, 15);

            Boolean withinCenter = false;

            if (well.gravityType == 1)
            {
                if (wellCenter.Intersects(boundingRectangle) || wellCenter.Contains(boundingRectangle))
                {
                    withinCenter = true;

                }
            }
            // if spikeball in radius of well and not in center of well
            if (wellRadius.Intersects(boundingRectangle) || wellRadius.Contains(boundingRectangle))
            {
                if (!withinCenter)
                {
                    // find distance of spikeBall to well
                    float distance = Vector2.Distance(well.position, position);

                    // create vector pointing towards well
                    Vector2.Subtract(ref well.position, ref position, out towardsWell);

                    // create unit vector pointing towards well
                    towardsWellUnitVec = new Vector2(towardsWell.X / towardsWell.Length(), towardsWell.Y / towardsWell.Length());

                    // apply vector to velocity based on type of well

                    if (well.gravityType == 1)
                    {
                        toAdd = (1 / (float)Math.Pow(distance, 1) * gravStrength) * towardsWellUnitVec;
                    }
                    else if (well.gravityType == 2)
                    {
                        toAdd = (1 / (float)Math.Pow(distance, 1) * antiGravStrength) * towardsWellUnitVec;
                    }


                }

            }
            return toAdd;

        }
        /// <summary>
        /// Kills the player on overlap with the legs or body hit box only when updater is 0, i.e.
        /// after a frame that skipped the full update. Then bounces the ball off any non-passable
        /// tiles under its box.
        /// </summary>
        public override void HandleCollisions()
        {
            if (updater == 0)
            {
                if (boundingRectangle.Intersects(level.Player.LegsHitBoxRectangle) || boundingRectangle.Intersects(level.Player.BodyHitBoxRectangle))
                {
                    level.Player.OnKilled("SpikeBall");
                }
            }
            Rectangle bounds = boundingRectangle;

            // Tile range covered by the box; e.g. with 40-pixel tiles, Left 70 and Right 130 give
            // columns 1 through ceil(3.25) - 1 = 3.
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling((float)bounds.Bottom / Tile.Height) - 1;

            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    // If this tile is collidable,
                    TileCollision collision = level.GetCollision(x, y);
                    if (collision != TileCollision.Passable)
                    {
                        // Determine collision depth (with direction) and magnitude.
                        Rectangle tileBounds = level.GetBounds(x, y);
                        // The depth is signed, and its shallower axis is taken as the side that
                        // was hit.
                        Vector2 depth = bounds.GetIntersectionDepth(tileBounds);
                        if (depth != Vector2.Zero)
                        {
                            float absDepthX = Math.Abs(depth.X);
                            float absDepthY = Math.Abs(depth.Y);

                            // Resolve the collision along the shallow axis.
                            if (absDepthY <= absDepthX)
                            {
                                // Vertical hit: flips vertical velocity, and plays a clank only if
                                // the ball's tile lies inside the level's visible tile bounds.
                                velocity.Y = -velocity.Y;

                                tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);
                                if (!(level.left > tilePosition.X || tilePosition.X > level.right || level.top > tilePosition.Y || level.bottom < tilePosition.Y))
                                {
                                    playSound();
                                }
                            }
                            else if (absDepthY > absDepthX)
                            {
                                // Horizontal hit: flips horizontal velocity, using tilePosition as
                                // last set by Draw or by an earlier vertical hit.
                                velocity.X = -velocity.X;
                                if (!(level.left > tilePosition.X || tilePosition.X > level.right || level.top > tilePosition.Y || level.bottom < tilePosition.Y))
                                {
                                    playSound();
                                }
                            }


                            // Only impassable tiles push the ball out: by twice the vertical depth
                            // on a vertical hit, and by the horizontal depth otherwise. Platform
                            // tiles flip velocity without a push. The method returns after the
                            // first push, so at most one tile is resolved per call.
                            if (absDepthY <= absDepthX || collision == TileCollision.Platform)
                            {
                                if (collision == TileCollision.Impassable)
                                {
                                    position = new Vector2(position.X, position.Y + (depth.Y) * 2);
                                    bounds = boundingRectangle;
                                    return;
                                }

                            }
                            else
                            {
                                if (collision == TileCollision.Impassable)
                                {
                                    position = new Vector2(position.X + depth.X, position.Y);
                                    bounds = boundingRectangle;
                                    return;
                                }

                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Culls with a one-tile margin on every side of the level's visible tile bounds, then
        /// draws at 60% scale and layer depth 0.88.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);
            // farther than grid off screen, don't draw this shit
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

            spriteBatch.Draw(texture, position, null, color,
                      rotation, origin, scale, SpriteEffects.None, 0.88f);
      
        }
	}
}
