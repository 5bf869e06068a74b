/*
 * Defines a see-through wall obstacle that does not move and is drawn as a tall vertical column of
 * one repeated sprite. The constructor picks a random value for updater and then calls
 * LoadContent. LoadContent loads the texture, centres the origin, moves the wall to its base
 * position and builds a collision rectangle that reaches far down the level. Update does nothing,
 * so the wall stays where it was placed. Draw turns the position into tile units and skips drawing
 * when the wall is outside the visible tile range.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PriraRia
{
    class PlatWall : BaseObstacle
    {

        Vector2 velocity = Vector2.Zero;
        
        float rotation = 0.0f;
        float scale = 1;

        float sign = 0;
        Vector2 maxForce = new Vector2(300, 300);
        float gravStrength = 650f;
        float antiGravStrength = -650f;
        float time = 0;
        float timeToFire = 2f;
        Vector2 subtract;
        Vector2 playerPosition;
        Vector2 towardsWell;
        Vector2 towardsWellUnitVec;
        int updater = 0;
        bool grav = false;
        int bulletIndex = 0;
        bool firing = false;

        Texture2D wall;
        

        public PlatWall(Level level, Vector2 position)
            : base(level, position)
        {
            // level.random.Next(2) gives either 0 or 1.
            updater = level.random.Next(2);
            LoadContent();
        }

        private void playSound()
        {
            // Picks one of four clank sounds with equal chance. Each plays at half volume with no
            // pitch change and centred pan.
            switch (level.random.Next(4))
            {
                case 0:
                    level.game.clank1.Play(0.5f,0.0f, 0);
                    break;
                case 1:
                    level.game.clank2.Play(0.5f, 0.0f,0);
                    break;
                case 2:
                    level.game.clank3.Play(0.5f, 0.0f,0);
                    break;
                case 3:
                    level.game.clank4.Play(0.5f, 0.0f,0);
                    break;
            }
        }

        public void LoadContent()
        {
            // White at 0.7 alpha leaves the wall 70% opaque, so the player can see through it.
            color = new Color(Color.White, 0.7f);
            wall = level.Content.Load<Texture2D>("Sprites/Wall/platWall");
            // The origin is the centre of the texture, so every copy in Draw is centred on the
            // point it is given.
            origin = new Vector2(wall.Width / 2f, wall.Height / 2f);
            // The base constructor must have set basePosition before this runs, because the
            // constructor calls this method.
            position = basePosition;
            // The rectangle is one texture wide and centred on position.X. It starts at y = 0 and
            // is 4000 tall, so its size does not depend on how many copies Draw shows.
            boundingRectangle = new Rectangle((int)(position.X - wall.Width/2), 0, wall.Width,4000);
        }

        public override void Update(GameTime gameTime)
        {
           
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Tiles are 64 wide and 48 tall. For example, X = 640 gives tile 10. If level.left
            // were 12, then 11 > 10 and the wall is not drawn.
            tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);
            if (level.left - 1 > tilePosition.X)
            {
                return;
            }
            if (tilePosition.X > level.right + 1)
            {
                return;
            }

            // Seven copies are drawn at layer depth 0.9. One is at position, and three each go
            // below and above it at steps of one texture height.
            spriteBatch.Draw(wall, position, null, color, rotation, origin, scale, SpriteEffects.None, 0.9f);
            spriteBatch.Draw(wall, position + new Vector2(0, wall.Height), null, color, rotation, origin, scale, SpriteEffects.None, 0.9f);
            spriteBatch.Draw(wall, position + new Vector2(0, wall.Height) + new Vector2(0, wall.Height), null, color, rotation, origin, scale, SpriteEffects.None, 0.9f);
            // The two offsets add up to three texture heights below position.
            spriteBatch.Draw(wall, position + new Vector2(0, wall.Height) + new Vector2(0, wall.Height)*2, null, color, rotation, origin, scale, SpriteEffects.None, 0.9f);

            spriteBatch.Draw(wall, position - new Vector2(0, wall.Height), null, color, rotation, origin, scale, SpriteEffects.None, 0.9f);
            spriteBatch.Draw(wall, position - new Vector2(0, wall.Height) - new Vector2(0, wall.Height), null, color, rotation, origin, scale, SpriteEffects.None, 0.9f);
            // This is the top copy, three texture heights above position.
            spriteBatch.Draw(wall, position - new Vector2(0, wall.Height) - new Vector2(0, wall.Height)*2, null, color, rotation, origin, scale, SpriteEffects.None, 0.9f);
        }
    }
}
