/*
 * Base for level gun enemies: it stores the owning level, a base position, a rotation and an ID,
 * while Update, Draw, firing, rotation, detonation and AI are empty virtual hooks for subclasses.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Utility;

namespace PriraRia
{

	class GunEnemy
	{
        protected Level level;
        public Vector2 basePosition;
        public float rotation;

        protected Vector2 tilePosition;
        protected int enemyID;

        public GunEnemy(Level level, Vector2 position, int thisEnemyCount)
        {
            this.level = level;
            basePosition = position;
            // enemy ID's start at 1.  This is for level design.  you can ignore.
            enemyID = thisEnemyCount;
        }

        public virtual void Update(GameTime gameTime)
        {

        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

        }

        /// <summary>
        /// Both Fire overloads return null here, so a caller must handle a missing bullet unless a
        /// subclass overrides them.
        /// </summary>
        public virtual BaseObstacle Fire(int bulletType)
        {
            return null;
        }

        public virtual BaseObstacle Fire(int bulletType, float bulletSpeed)
        {
            return null;
        }
        public virtual void Rotate(float newRotation, Action<GunEnemy> runWhenComplete)
        {

        }
		public virtual void Detonate(float timeTillDetonation) {}

        public virtual void AILogic()
        {

        }
	}
}
