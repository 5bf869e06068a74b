/*
 * Defines a laser obstacle that kills the player when either of the player's hit boxes overlaps
 * it. Construction picks a texture, flip, rotation and hit box from the side the laser sits
 * against and whether it has an end piece. Update checks for a touch only once every five calls,
 * staggered by a random start, except in some levels where it checks on every call. Draw skips
 * lasers far from the visible area.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
    class Laser : BaseObstacle
    {
        string end;
        float rotation;
        int updater;
        SpriteEffects flip;
        bool fakeEnd;
        float drawOrder = 0.87f;
        public Laser(Level level, Vector2 position, string against, string end) : base(level, position)
        {
            // A random start from 0 to 4 spreads the lasers' checks over different frames.
            updater = level.random.Next(5);
            this.against = against;
            this.end = end;
            this.type = "laser";
            if (against == "left")
            {
                // Left-facing lasers draw at a slightly different depth from the others.
                drawOrder = 0.871f;
            }
            LoadContent();
        }

        public Laser(Level level, Vector2 position, string against, string end, bool fakeEnd) : base(level, position)
        {
            updater = level.random.Next(5);
            this.against = against;
            this.end = end;
            this.fakeEnd = fakeEnd;
            this.type = "laser";
            if (against == "left")
            {
                drawOrder = 0.871f;
            }
            LoadContent();
        }
        public void LoadContent()
        {
            if (against == "bottom" || against == "top")
            {
                // An end of "none" gives the plain beam. Any other end value uses an end piece,
                // which is mirrored when the end is "right"; fakeEnd picks the false-end texture.
                if (end == "none")
                {
                    texture = level.Content.Load<Texture2D>("Sprites/Laser/bottomLaser");
                }
                else
                {
                    if (fakeEnd)
                    {
                        texture = level.Content.Load<Texture2D>("Sprites/Laser/laserBottomFalseEnd");
                    }
                    else
                    {
                        texture = level.Content.Load<Texture2D>("Sprites/Laser/laserleftbottom");
                    }
                    if (end == "right")
                    {
                        flip = SpriteEffects.FlipHorizontally;
                    }
                }
                // Top and left lasers reuse the bottom and right textures turned by pi (180
                // degrees). The top box is 64 by 25 pixels just above basePosition and the bottom
                // box is 25 pixels just below it; both are centred on X.
                if (against == "top")
                {
                    boundingRectangle = new Rectangle((int)basePosition.X - 32, (int)basePosition.Y - 25, 64, 25);
                    rotation = MathHelper.Pi;
                }
                else
                {
                    boundingRectangle = new Rectangle((int)basePosition.X - 32, (int)basePosition.Y, 64, 25);
                }
            }
            else
            {
                if (end == "none")
                {
                    texture = level.Content.Load<Texture2D>("Sprites/Laser/rightSideLaser");
                }
                else
                {
                    if (fakeEnd)
                    {
                        texture = level.Content.Load<Texture2D>("Sprites/Laser/rightSideFakeEndLaser");
                    }
                    else
                    {
                        texture = level.Content.Load<Texture2D>("Sprites/Laser/rightSideEndLaser");
                    }

                    if (end == "right")
                    {
                        flip = SpriteEffects.FlipVertically;
                    }
                }
                // Side boxes are 20 by 48 pixels and centred on Y: the left box runs from X-34 to
                // X-14 and the right box from X+13 to X+33.
                if (against == "left")
                {
                    boundingRectangle = new Rectangle((int)basePosition.X - 34, (int)basePosition.Y - 24, 20, 48);
                    rotation = MathHelper.Pi;
                }
                else
                {
                    boundingRectangle = new Rectangle((int)basePosition.X + 13, (int)basePosition.Y - 24, 20, 48);
                }
            }

            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
        }

        public override void Update(GameTime gameTime)
        {
            // Levels 7, 15 and 19 reset the counter on each call, so the touch check runs every
            // time.
            if (level.game.levelIndex == 7 || level.game.levelIndex == 15 || level.game.levelIndex == 19)
            {
                updater = 0;
            }
            // Tracing the counter from 1: it goes to 2, 3 and 4, then 5 wraps to 0, each returning
            // early. At 0 it falls through, becomes 1 and checks, giving one check per five calls.
            if (updater > 0)
            {
                updater++;
                if (updater > 4)
                {
                    updater = 0;
                }
                return;
            }
            updater++;
            // In levels 7 and 15, the bottom and left boxes are rebuilt from basePosition on each
            // check, with the same sizes as in LoadContent.
            if (level.game.levelIndex == 7 || level.game.levelIndex == 15)
            {
                if (against == "bottom")
                {
                    boundingRectangle = new Rectangle((int)basePosition.X - 32, (int)basePosition.Y, 64, 25);
                }
                if (against == "left")
                {
                    boundingRectangle = new Rectangle((int)basePosition.X - 34, (int)basePosition.Y - 24, 20, 48);
                }
            }
            position = basePosition;
            if (boundingRectangle.Intersects(level.Player.LegsHitBoxRectangle) || boundingRectangle.Intersects(level.Player.BodyHitBoxRectangle))
            {
                level.Player.OnKilled("laser");
            }

        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Converts to tile units using 64 by 48 tiles. Drawing is skipped when the laser is
            // more than two tiles beyond level.top or level.bottom, or one tile beyond level.left
            // or level.right.
            tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);
            if (level.top > tilePosition.Y + 2)
            {
                return;
            }
            if (level.bottom < tilePosition.Y - 2)
                return;
            if (level.left > tilePosition.X + 1)
                return;
            if (tilePosition.X - 1 > level.right)
                return;
            spriteBatch.Draw(texture, position, null, color, rotation, origin, 1.0f, flip, drawOrder);
        }
    }
}
