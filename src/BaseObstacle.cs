/*
 * Holds the shared state and overridable hooks for level obstacles: position, texture, bounding
 * box, tint and a reference to the owning level. Nearly every member is an empty or
 * constant-returning virtual, and subclasses such as platforms and spike balls supply fading,
 * movement, collision and drawing. Update is the only logic here: it culls an obstacle that has
 * drifted far outside the level by flagging it removed and taking it out of the level's obstacle
 * list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Utility;

namespace PriraRia
{
	class BaseObstacle
	{
		protected Boolean disabled = false;
		/// <summary>
		/// Set at the same time the obstacle leaves level.obstacles, so code holding its own
		/// reference can tell it is gone.
		/// </summary>
		public Boolean removed = false;
        
    	public String type = "none";
    
    	public String against;  // used in chains  

    	/// <summary>
    	/// Pixels per second; spike balls start moving at this speed.
    	/// </summary>
    	public float standardVelocity = 161.2f;
        public Vector2 basePosition;
        
        protected Level level;
        protected Vector2 position;
        protected Texture2D texture;
        protected Vector2 origin;
        public Rectangle boundingRectangle;
        
        protected Vector2 tilePosition;

        protected SoundEffect collectedSound;

        protected Color color = Color.White;

        public BaseObstacle(Level level, Vector2 position)
        {
            this.level = level;

            basePosition = position;

        }

        public virtual BaseObstacle Create(Vector2 newPosition, float rotation)
        {


            return this;
        }

        public virtual BaseObstacle Create(Vector2 newPosition, float rotation, float bulletSpeed)
        {
            return this;
        }

        public virtual void FadeIn(float time, Action<BaseObstacle> runWhenComplete)
        {

        }

        public virtual void FadeOut(float time, Action<BaseObstacle> runWhenComplete)
        {

        }


        //used to detect if a laser is active, returns true if the obstacle can be activated
        public virtual Boolean Activated()
        {
            return false;
        }
        public virtual Boolean RemoveObstacle()
        {
            return true;
        }

		public virtual void EnableObstacle()
		{

		}
        public virtual void Reset(Vector2 position, Vector2 Velocity, Boolean grav)
        {

        }
        public virtual void HandleCollisions()
        {
        }

        public virtual void Move(Vector2 tiles, float time, GameTime gameTime, Action<BaseObstacle> runWhenComplete)
        {
        }
        public virtual void DisableObstacle()
        {

        }

        public virtual void Update(GameTime gameTime)
        {


            // Culled once the top passes ten times the level's pixel height, the right edge passes
            // ten times its pixel width, the bottom is 480 pixels above zero or the left edge is
            // 640 pixels left of zero. Each branch returns at once, so removal happens at most
            // once per call.
            if (boundingRectangle.Top >= level.Height*Tile.Height * 10)
            {
                removed = true;
                level.obstacles.Remove(this);
                return;
            }
            if (boundingRectangle.Bottom <= -480)
            {
                removed = true;
                level.obstacles.Remove(this);
                return;
            }

            if (boundingRectangle.Right >= level.Width * Tile.Width * 10)
            {
                removed = true;
                level.obstacles.Remove(this);
                return;
            }
            if (boundingRectangle.Left <= -640)
            {
                removed = true;
                level.obstacles.Remove(this);
                return;
            }
        }
        public virtual void turnOff()
        {

        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

        }

    }
}
