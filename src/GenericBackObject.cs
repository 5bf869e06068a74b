/*
 * Draws a decorative sprite placed on the tile grid, either as one texture or as a looping
 * animation. The constructors turn tile coordinates plus optional tile and pixel offsets into a
 * pixel position and a draw depth, then load the textures by name. Update advances the animation
 * frame, and Draw skips objects away from the visible area.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PriraRia
{
    class genericBackObject : backgroundObjects
    {
        #region Fields

        float Rotation;

        Texture2D texture;
        Vector2 tilePosition;
        Vector2 origin;
        float layer;

        string name;
        public List<Texture2D> textures = new List<Texture2D>();
        public List<float> animationTimes = new List<float>();
        bool animated;
        float currentTime;
        int currentFrame;
        #endregion
        public genericBackObject(Level level, Vector2 position, string name, float displacementX, float displacementY, float fineDisplacementX, float fineDisplacementY, float layer)
            : base(level, position)
        {
            this.name = name;
            this.level = level;
            // Computes the pixel position. For example, tile (2, 3), displacement (0.5, 0) and
            // fine offset (4, -2) give (128 + 32 + 4, 144 + 0 - 2) = (164, 142).
            this.position = new Vector2(position.X * Tile.Width, position.Y * Tile.Height) + new Vector2(displacementX * Tile.Width, displacementY * Tile.Height) + new Vector2(fineDisplacementX, fineDisplacementY);
            // Scaled small so the depth stays just above 0.875 in Draw; for example, layer 5 gives
            // depth 0.8755.
            this.layer = layer * 0.0001f;
            LoadContent();
        }
        public genericBackObject(Level level, Vector2 position, string name, float fineDisplacementX, float fineDisplacementY)
            : base(level, position)
        {
            this.name = name;
            this.level = level;
            this.position = new Vector2(position.X * Tile.Width, position.Y * Tile.Height) + new Vector2(fineDisplacementX, fineDisplacementY);
            this.layer = 0.0001f;
            LoadContent();
        }
        public genericBackObject(Level level, Vector2 position, string name)
            : base(level, position)
        {
            this.name = name;
            this.level = level;
            this.position = new Vector2(position.X * Tile.Width, position.Y * Tile.Height);
            this.layer = 0.0001f;
            LoadContent();
        }

        public genericBackObject(Level level, Vector2 position, string name, List<float> animationTimes, float displacementX, float displacementY, float fineDisplacementX, float fineDisplacementY, float layer)
            : base(level, position)
        {
            this.name = name;
            this.level = level;
            this.position = new Vector2(position.X * Tile.Width, position.Y * Tile.Height) + new Vector2(displacementX * Tile.Width, displacementY * Tile.Height) + new Vector2(fineDisplacementX, fineDisplacementY);
            this.layer = layer * 0.0001f;
            // The caller's list is kept by reference, so later changes to it change the timing.
            this.animationTimes = animationTimes;
            this.animated = true;
            LoadAnimatedContent();
        }
        public void LoadAnimatedContent()
        {
            // Loads name1 to nameN, where N is the number of frame times; an empty list makes
            // textures[0] throw.
            for (int i = 1; i != animationTimes.Count + 1; i++)
            {
                textures.Add(level.Content.Load<Texture2D>("BackObjects/" + name + i));
            }
            texture = textures[0];
            
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
        }
        protected override void LoadContent()
        {
            texture = level.Content.Load<Texture2D>("BackObjects/" + name);
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
        }



        public override void Update(GameTime gameTime)
        {
            if (animated)
            {
                currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Each frame shows for its own time. When that time is passed, the timer restarts
                // at zero, dropping any overshoot, and the frame wraps to 0 after the last. For
                // example, times [0.2, 0.5] show frame 0 for about 0.2 seconds, then frame 1 for
                // about 0.5.
                if (currentTime > animationTimes[currentFrame])
                {
                    currentTime = 0;
                    currentFrame++;
                    if (currentFrame > animationTimes.Count - 1)
                    {
                        currentFrame = 0;
                    }
                }
                texture = textures[currentFrame];
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);
            // Skips drawing when the object is more than three tiles to the left or right, or one
            // tile above or below, the view bounds.
            if (level.left > tilePosition.X + 3)
                return;
            if (tilePosition.X - 3 > level.right)
                return;
            if (level.top > tilePosition.Y + 1)
                return;
            if (level.bottom < tilePosition.Y - 1)
                return;
            spriteBatch.Draw(texture, position, null, Color.White, 0, origin, 1f, SpriteEffects.None, (0.875f + layer));


        }

    }
}
