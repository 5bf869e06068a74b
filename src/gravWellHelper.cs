/*
 * Draws a translucent sprite that marks a gravity or anti gravity well spot and keeps spinning in
 * a randomly chosen direction. The constructor picks the spin direction with equal odds, registers
 * a repeating timer that changes Rotation by one degree per tick, and then loads the texture for
 * the rocket type. Draw skips the sprite when its tile position falls outside the level's visible
 * tile range plus a margin.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PriraRia
{
    class gravWellHelper : backgroundObjects
    {
        float Rotation;
        Texture2D texture;
        Vector2 tilePosition;
        Vector2 origin;

        RocketType gravType;

        public gravWellHelper(Level level, Vector2 position, RocketType gravType)
            : base(level, position)
        {
            this.gravType = gravType;

            // Next(2) returns 0 or 1, so each spin direction has an equal chance.
            if (level.random.Next(2) > 0)
            {
                level.game.timers.Create(0.001f, true,
                    a =>
                    {
                        Rotation++;
                    }
                    );
            }

            else
            {
                level.game.timers.Create(0.001f, true,
                    a =>
                    {
                        Rotation--;
                    }
                    );
            }

            LoadContent();
        }

        protected override void LoadContent()
        {
            if (gravType == RocketType.gravity)
                texture = level.Content.Load<Texture2D>("Sprites/HelperImages/gravWellSpace");
            else
                texture = level.Content.Load<Texture2D>("Sprites/HelperImages/antiGravWellSpace");

            // A centred origin makes the sprite rotate about its middle.
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
        }

        public override void Update(GameTime gameTime)
        {
            
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Converts the pixel position to tile units so it can be compared with the level's
            // left, right, top and bottom bounds.
            tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);

            // Allows a margin of 3 tiles sideways and 1 tile vertically before the sprite is
            // culled.
            if (level.left > tilePosition.X + 3) return;
            if (tilePosition.X - 3 > level.right) return;
            if (level.top > tilePosition.Y + 1.0f) return;
            if (level.bottom < tilePosition.Y - 1.0f) return;

            // Alpha 155 draws the sprite partly transparent, and Rotation is in degrees, hence the
            // conversion to radians.
            spriteBatch.Draw(
                texture,
                position,
                null,
                new Color(255, 255, 255, 155),
                MathHelper.ToRadians(Rotation),
                origin,
                1.0f,
                SpriteEffects.None,
                0.875f
                );
        }
    }
}
