using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
    /// <summary>
    /// The bullet a BulletBillGun fires, pooled by ObstacleHandler. It flies straight along the
    /// gun's rotation; the "gravity" kind is gold and is pulled and pushed by the wells. It kills
    /// the player on contact and BaseObstacle.Update removes it once it leaves the level.
    /// </summary>
    class BulletBill : BaseObstacle
    {
        #region Fields
        float rotation;
        Vector2 velocity = Vector2.Zero;
        float scale = 0.6f;

        bool grav = false;

        //GravitiyStrengths
        Vector2 maxForce = new Vector2(300, 300);
        float gravStrength = 650;
        float antiGravStrength = -650;

        #endregion
        #region Initialisation

        public BulletBill(Level level, Vector2 position, float rotation, string billType)
            : base(level, position)
        {
            type = billType + "bulletBill";
            this.rotation = rotation;
            LoadContent();
        }

        public void LoadContent()
        {
            color = Color.White;

            if (type == "gravitybulletBill")
            {
                grav = true;
                texture = level.Content.Load<Texture2D>("Sprites/Bullet/ProjectileGold");
            }
            else
            {
                texture = level.Content.Load<Texture2D>("Sprites/Bullet/Projectile");
            }

            //begin in the center
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            position = basePosition;
        }

        public override BaseObstacle Create(Vector2 newPosition, float rotation)
        {
            basePosition = newPosition;
            this.rotation = rotation;

            Vector2 RotationV = new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));

            //this is the starting direction for the Velocity
            velocity = RotationV * this.standardVelocity;

            //this is the spot where the bullet will start
            position = basePosition + (RotationV * 3);

            //a pooled bullet must not keep the hitbox of its last flight
            UpdateBoundingRectangle();

            return this;
        }

        #endregion
        #region Update

        public override void Update(GameTime gameTime)
        {
            if (grav)
            {
                UpdateGravBill();

                //size check to guarentee always moving
                if (velocity.Length() < standardVelocity)
                {
                    velocity *= 1.1f;
                }

                //the bullet points where it flies
                rotation = (float)Math.Atan2(velocity.Y, velocity.X);
            }

            position += velocity * (float)gameTime.ElapsedGameTime.TotalSeconds;

            UpdateBoundingRectangle();

            //removes the bullet once it has left the level
            base.Update(gameTime);
        }

        void UpdateBoundingRectangle()
        {
            boundingRectangle = new Rectangle(
                (int)(position.X - (texture.Width / 2) * scale),
                (int)(position.Y - (texture.Height / 2) * scale),
                (int)(texture.Width * scale),
                (int)(texture.Height * scale));
        }

        #endregion
        #region GravityUpdate

        void UpdateGravBill()
        {
            foreach (GravWell well in level.gravWells)
            {
                velocity += UpdatePerWell(well);
            }
            foreach (GravWell well in level.antiWells)
            {
                velocity += UpdatePerWell(well);
            }
            foreach (GravWell well in level.enemyGravWells)
            {
                velocity += UpdatePerWell(well);
            }

            //magnitude is capped at the maximum force
            velocity = Vector2.Clamp(velocity, -maxForce, maxForce);
        }

        Vector2 UpdatePerWell(GravWell well)
        {
            Vector2 toAdd = Vector2.Zero;

            //the large radius of the well's force and its centre
            Circle wellRadius = new Circle(well.position, 300);
            Circle wellCenter = new Circle(well.position, 15);

            //a gravity well stops pulling once the bullet reaches its centre
            if (well.gravityType == 1 && (wellCenter.Intersects(boundingRectangle) || wellCenter.Contains(boundingRectangle)))
            {
                return toAdd;
            }

            if (wellRadius.Intersects(boundingRectangle) || wellRadius.Contains(boundingRectangle))
            {
                float distance = Vector2.Distance(well.position, position);

                Vector2 towardsWellUnitVec = Vector2.Normalize(well.position - position);

                if (well.gravityType == 1)
                {
                    toAdd = (1 / distance * gravStrength) * towardsWellUnitVec;
                }
                else if (well.gravityType == 2)
                {
                    toAdd = (1 / distance * antiGravStrength) * towardsWellUnitVec;
                }
            }

            return toAdd;
        }

        #endregion
        #region Collision

        public override void HandleCollisions()
        {
            if (boundingRectangle.Intersects(level.Player.LegsHitBoxRectangle) || boundingRectangle.Intersects(level.Player.BodyHitBoxRectangle))
            {
                level.Player.OnKilled("BulletBill");
            }
        }

        #endregion
        #region Draw

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            //draw if within drawing area
            tilePosition = new Vector2(position.X / Tile.Width, position.Y / Tile.Height);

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

            spriteBatch.Draw(texture, position, null, color, rotation, origin, scale, SpriteEffects.None, 0.89f);
        }

        #endregion
    }
}
