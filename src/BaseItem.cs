/*
 * Collectible items in a level: BaseItem holds a position, a bounding circle and empty virtual
 * hooks, and GravWellItem overrides them to show a particle effect and give the player a gravity
 * or anti-gravity well. GravWellItem builds and registers its particle system in the constructor.
 * Each Update copies basePosition into position, and each Draw moves the emitter there. Collecting
 * or disabling the item starts the particle fade, and one second later a game timer unregisters
 * and destroys the particles.
 */
using DPSF;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Utility;

namespace PriraRia
{
    //Item within the game world.  Item holds logic for movement, texture, and position.
    class BaseItem
    {
        public bool hidden;
        protected Texture2D texture;
        protected Vector2 origin;
        protected SoundEffect collectedSound;
        public int itemID;
        public bool disabled;
        protected Vector2 basePosition;
        /// <summary>
        /// The circle is rebuilt from position on every read. Position is only written by a
        /// subclass Update, so before the first Update the circle sits at the zero vector, not at
        /// basePosition.
        /// </summary>
        public Circle BoundingCircle
        {
            get { return new Circle(position, 18.285715f); }
        }

        protected Level level;

        protected Vector2 position;

        protected Color color = Color.White;

        public BaseItem(Level level, Vector2 position)
        {
            this.level = level;
            this.basePosition = position;
        }
        /// <summary>
        /// The default hooks return false or true or do nothing, so a subclass overrides only the
        /// ones it needs.
        /// </summary>
        public virtual bool Activated()
        {
            return false;
        }

        public virtual bool RemoveItem()        {         return true;        }

        public virtual void EnableItem()
        {
            
        }

        public virtual void DisableItem()
        {

        }

        public virtual void Update(GameTime gameTime)
        {
            
        }
        public virtual void turnOff()
        {
            
        }
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

        }

        public virtual void OnItemCollected()
        {
            
        }
    }

    internal class GravWellItem : BaseItem
    {
        int GravityType; // 1 for blue, -1 for red

        public Sparks Icon;

        public GravWellItem(Level level, Vector2 position, int GravityType)
            : base(level, position)
        {
            this.GravityType = GravityType;
            LoadContent();
        }

        /// <summary>
        /// GravityType of exactly 1 gives blue and aqua particles, and any other value gives yellow
        /// and crimson. The emitter starts at basePosition because position has not been set yet
        /// during construction.
        /// </summary>
        public void LoadContent()
        {
            Icon = new Sparks(level.game);
            if (GravityType == 1)
            {
                Icon.AutoInitialize(level.game.GraphicsDevice, level.Content, level, Color.Blue, Color.Aqua);
            }
            else
            {
                Icon.AutoInitialize(level.game.GraphicsDevice, level.Content, level, Color.Yellow, Color.Crimson);
            }
            // Set the particle system position.
            Icon.Emitter.PositionData.Position = new Vector3(basePosition.X, basePosition.Y, 0);
            // change lifetime because immersion vibes
            Icon.changeLifeTime();
            Icon.changeSize();
            // Add to particle system manager
            level.game.particleSystemManager.AddParticleSystem(Icon);
            origin = new Vector2(8.5f, 12.5f);
            collectedSound = level.Content.Load<SoundEffect>("Sounds/GemCollected");
        }

        /// <summary>
        /// The item is marked disabled at once, but the particle system stays registered for one
        /// more second so the slow fade can play before it is removed and destroyed.
        /// </summary>
        public override void DisableItem()
        {
            Icon.slowDeath();
            level.game.timers.Create(1f, false, end =>
            {
                level.game.particleSystemManager.RemoveParticleSystem(Icon);

                Icon.Destroy();
            });
            disabled = true;
        }

        /// <summary>
        /// A disabled item returns at once, which also avoids a second removal of an Icon that is
        /// already fading. Type 1 sets the gravity rocket flag with a limit of 1, or 2 in hard
        /// mode. Any other type sets the anti rocket flag with a limit of 1.
        /// </summary>
        public override void OnItemCollected()
        {
            if (disabled == true)
            {
                return;
            }
            Icon.slowDeath();
            level.game.timers.Create(1f, false, end =>
            {
                level.game.particleSystemManager.RemoveParticleSystem(Icon);

                Icon.Destroy();
            });
            if (GravityType == 1)
            {
                collectedSound.Play();
                level.Player.hasGravRockets = true;
                level.Player.gravWellLimit = 1; // gives gravity well to player                
                if (level.game.hardMode == true)
                {
                    level.Player.gravWellLimit = 2;
                }
            }
            else
            {
                collectedSound.Play();
                level.Player.hasAntiRockets = true;
                level.Player.antiWellLimit = 1;
            }


        }
        public override void Update(GameTime gameTime)
        {
            position = basePosition;

        }
        /// <summary>
        /// Draw only repositions the emitter and draws nothing through the sprite batch. It is
        /// skipped once the item is disabled, so a fading Icon stays where it was.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (disabled == true)
            {
                return;
            }
            // Update the position of the Particle System.
            Icon.Emitter.PositionData.Position = new Vector3(position.X, position.Y, 0);
        }
    }
} 
