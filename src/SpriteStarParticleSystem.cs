/*
 * Bursts of star sprites coloured between colorMin and colorMax. The system never emits on its
 * own: StartUp throws a small ring of stars when a gravity well forms and can be called on every
 * firing, Explode a larger, faster one where the player dies. A burst is emitted at the next
 * update, wherever the emitter is then, and its stars shrink to nothing within a second.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DPSF;

namespace PriraRia
{
    [Serializable]
    class SpriteStarParticleSystem : DefaultSpriteParticleSystem
    {
        private Color colorMin;
        private Color colorMax;

        public SpriteStarParticleSystem(Game cGame)
            : base(cGame)
        {
        }

        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level, Color colorMin, Color colorMax)
        {
            InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager, 40, 40, "Particles/Star/Particle");
            Name = "Sprite Stars";

            this.colorMin = colorMin;
            this.colorMax = colorMax;

            LoadParticleSystem();
        }

        private void LoadParticleSystem()
        {
            ParticleInitializationFunction = InitializeParticleUsingInitialProperties;
            ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration);
            ParticleEvents.AddEveryTimeEvent(UpdateParticleWidthAndHeightUsingLerp);

            // Only bursts, each emitted within one update.
            Emitter.EmitParticlesAutomatically = false;
            Emitter.ParticlesPerSecond = 10000;

            InitialProperties.LifetimeMin = 0.5f;
            InitialProperties.LifetimeMax = 1.0f;
            InitialProperties.StartColorMin = colorMin;
            InitialProperties.StartColorMax = colorMax;
            InitialProperties.StartSizeMin = 20;
            InitialProperties.StartSizeMax = 40;
        }

        public void StartUp()
        {
            InitialProperties.VelocityMin = new Vector3(-150, -150, 0);
            InitialProperties.VelocityMax = new Vector3(150, 150, 0);
            Emitter.BurstParticles = 20;
        }

        public void Explode()
        {
            InitialProperties.VelocityMin = new Vector3(-400, -400, 0);
            InitialProperties.VelocityMax = new Vector3(400, 400, 0);
            Emitter.BurstParticles = 40;
        }
    }
}
