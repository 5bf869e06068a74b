/*
 * Runs a cannon enemy that draws idle and firing sprites at a rotation, spawns projectiles through
 * the level's obstacle handler, and turns by a given angle over time. Drawing and the shot effects
 * both compare the cannon's tile position with the level's visible bounds. Drawing allows a 2-tile
 * margin and firing allows a 4-tile margin, so a cannon just out of view still fires, with its
 * animation and sound. Each Fire call adds the new projectile to level.obstacles itself and
 * returns it. Rotate hands the turn to the game's interpolators and calls the given callback when
 * the turn ends.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
    internal class BulletBillGun : GunEnemy
    {
        public readonly Color Color = Color.White;
        
        /// <summary>
        /// Pivot shared by both sprites; LoadContent sets it to (75, 62.5) because 225 / 3 is
        /// integer division while 375 / 6f is not.
        /// </summary>
        Vector2 origin;

        AnimationPlayer gunSprite;
        AnimationPlayer fireSprite;

        Animation gunIdle;
        Animation gunFire;

        /// <summary>
        /// LoadContent sets bounce to 0 and nothing in this class changes it, so Position equals
        /// basePosition here.
        /// </summary>
        public Vector2 Position => basePosition + new Vector2(0, bounce);
        public Circle BoundingCircle => new Circle(Position, 64f / 3);

        float bounce;
        private bool first = true;

        /// <summary>
        /// Holds the most recently spawned projectile; each Fire call overwrites it.
        /// </summary>
        BaseObstacle projectile;

        public BulletBillGun(Level level, Vector2 position, int bulletBillGunEnemyCount) : base(level, position, bulletBillGunEnemyCount)
        {
            // Loads textures while the object is being constructed, so the level's content manager
            // must be ready before any cannon is created.
            LoadContent();
           
        }

        public void LoadContent()
        {
            gunIdle = new Animation(level.Content.Load<Texture2D>("Sprites/guns/pink/cannonidle"), 0.07f, true);
            gunFire = new Animation(level.Content.Load<Texture2D>("Sprites/guns/pink/cannonfire"), 0.07f, false);

            // Only the gun sprite starts an animation here; fireSprite receives gunFire only when
            // a shot happens near the view.
            gunSprite.PlayAnimation(gunIdle);

            origin = new Vector2(225 / 3, 375 / 6f);

            bounce = 0;
        }

        public override void Update(GameTime gameTime)
        {
            if (first)
            {
                first = false;
            }
           
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Converts pixels to tiles 64 wide and 48 high: basePosition (640, 480) gives tile
            // (10, 10), which is skipped when level.left is 13, since 13 > 12.
            tilePosition = new Vector2(basePosition.X/Tile.Width, basePosition.Y/Tile.Height);
            if (level.top > tilePosition.Y + 2)
            {
                return;
            }
            if (level.bottom < tilePosition.Y - 2)
            {
                return;
            }
            if (level.left > tilePosition.X + 2)
            {
                return;
            }
            if (tilePosition.X - 2 > level.right)
            {
                return;
            }


            // Both sprites get the same rotation and pivot so the firing overlay stays aligned
            // with the barrel.
            gunSprite.rotation = rotation;
            gunSprite.origin = origin;
            fireSprite.rotation = rotation;
            fireSprite.origin = origin;
            gunSprite.Draw(gameTime, spriteBatch, Position, SpriteEffects.None, level, 3);
            fireSprite.Draw(gameTime, spriteBatch, Position, SpriteEffects.None, level, 2);
        }

        public override BaseObstacle Fire(int bulletType)
        {
            // In hard mode, type 1 is promoted to type 2 and every other type passes through
            // unchanged.
            if (level.game.hardMode)
            {
                if (bulletType == 1)
                {
                    bulletType = 2;
                }
            }
            bool onscreen = true;

            tilePosition = new Vector2(basePosition.X / Tile.Width, basePosition.Y / Tile.Height);
            // Same test as Draw but with a 4-tile margin; it decides only the animation and sound,
            // and the projectile is spawned either way.
            if (level.top > tilePosition.Y + 4)
            {
                onscreen = false;
            }
            if (level.bottom < tilePosition.Y - 4)
            {
                onscreen = false;
            }
            if (level.left > tilePosition.X + 4)
            {
                onscreen = false;
            }
            else if (tilePosition.X - 4 > level.right)
            {
                onscreen = false;
            }

            if (onscreen)
            {
                // Rewinding the frame index and time restarts the firing animation from its first
                // frame on every nearby shot.
                fireSprite.frameIndex = 0;
                fireSprite.time = 0;
                fireSprite.PlayAnimation(gunFire);

                level.game.playFireSound();
            }

            // Type 3 at a rotation of exactly 0 spawns 30 pixels right of the base, and types 3 or
            // 4 at exactly Pi spawn 30 pixels left; any other angle, even one off by more than
            // float.Epsilon, spawns at basePosition.
            if (bulletType == 3 && Math.Abs(rotation) <float.Epsilon)
                projectile = level.obstacleHandler.getNewInstance((BulletType)bulletType).Create(basePosition + new Vector2(30, 0), rotation);
            else if ((bulletType == 4 || bulletType == 3) && Math.Abs(rotation - MathHelper.Pi) < float.Epsilon)
                projectile = level.obstacleHandler.getNewInstance((BulletType)bulletType).Create(basePosition + new Vector2(-30, 0), rotation);
            else
                projectile = level.obstacleHandler.getNewInstance((BulletType)bulletType).Create(basePosition, rotation);

            // The projectile is registered here, so a caller that adds the returned object to
            // level.obstacles again would list it twice.
            level.obstacles.Add(projectile);
            return projectile;
        }

        /// <summary>
        /// Follows the same steps as the single-argument overload: hard-mode promotion, visibility
        /// check, spawn offset and registration.
        /// </summary>
        public override BaseObstacle Fire(int bulletType, float bulletSpeed)
        {
            if (level.game.hardMode)
            {
                if (bulletType == 1)
                {
                    bulletType = 2;
                }
            }

            bool onscreen = true;

            tilePosition = new Vector2(basePosition.X / Tile.Width, basePosition.Y / Tile.Height);
            if (level.top > tilePosition.Y + 4)
            {
                onscreen = false;
            }
            if (level.bottom < tilePosition.Y - 4)
            {
                onscreen = false;
            }
            if (level.left > tilePosition.X + 4)
            {
                onscreen = false;
            }
            else if (tilePosition.X - 4 > level.right)
            {
                onscreen = false;
            }

            if (onscreen)
            {
                fireSprite.frameIndex = 0;
                fireSprite.time = 0;
                fireSprite.PlayAnimation(gunFire);

                level.game.playFireSound();
            }

            if (bulletType == 3 && Math.Abs(rotation) < float.Epsilon)
                projectile = level.obstacleHandler.getNewInstance((BulletType)bulletType).Create(basePosition + new Vector2(30, 0), rotation, bulletSpeed);
            else if ((bulletType == 4 || bulletType == 3) && Math.Abs(rotation - MathHelper.Pi) < float.Epsilon)
                projectile = level.obstacleHandler.getNewInstance((BulletType)bulletType).Create(basePosition + new Vector2(-30, 0), rotation, bulletSpeed);
            else
                projectile = level.obstacleHandler.getNewInstance((BulletType)bulletType).Create(basePosition, rotation, bulletSpeed);

            level.obstacles.Add(projectile);
            return projectile;
        }

        static Action<Utility.Timer> bp;

        public override void Rotate(float RotationAmount, Action<GunEnemy> runWhenComplete)
        {
            // The amount arrives in degrees and is converted to radians.
            RotationAmount *= MathHelper.Pi / 180;
            float oldRotation = rotation;

            float absRotationAmount = Math.Abs(RotationAmount);

            // The duration grows with the angle at 3π/4 radians per unit time: 90 degrees is π/2,
            // giving (π/2 × 4) / (3π) = 2/3, and a negative amount takes the same time.
            float time = absRotationAmount * 4 / (3 * MathHelper.Pi);

            // Each step sets rotation to the angle captured at call time plus step.Value times the
            // turn; the null-conditional call lets runWhenComplete be null.
            level.game.interpolators.Create(
                0, 1, time,
                delegate (Utility.Interpolator step) { rotation = oldRotation + (RotationAmount * step.Value); },
                delegate (Utility.Interpolator end) { runWhenComplete?.Invoke(this); }
            );
        }

        public override void Detonate(float timeTillDetonation)
        {
            if (timeTillDetonation > 0) level.game.timers.Create(timeTillDetonation, false, _ => { });
            base.Detonate(timeTillDetonation);
        }
    }
}
