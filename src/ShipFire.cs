/*
 * The gun ship's muzzle flash. jetPackEmitterLocation places the emitter at the muzzle as
 * JetPackFire places a pack; fireThePack throws one burst of sparks from it at once, which scatter
 * and shrink to nothing within 0.2 seconds.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DPSF;

namespace PriraRia
{
    [Serializable]
    class ShipFire : DefaultSpriteParticleSystem
    {
        public ShipFire(Game cGame)
            : base(cGame)
        {
        }

        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level)
        {
            InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager, 15, 15, "Particles/Star/Particle");
            Name = "Ship Fire";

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

            InitialProperties.LifetimeMin = 0.1f;
            InitialProperties.LifetimeMax = 0.2f;
            InitialProperties.VelocityMin = new Vector3(-60, -60, 0);
            InitialProperties.VelocityMax = new Vector3(60, 60, 0);
            InitialProperties.StartColorMin = Color.White;
            InitialProperties.StartColorMax = Color.Yellow;
            InitialProperties.StartSizeMin = 15;
            InitialProperties.StartSizeMax = 25;
        }

        /// <summary>
        /// The muzzle sits 15 pixels to the side directionFacing gives (+X for 1) and 15 pixels
        /// above the given position, as JetPackFire places a pack.
        /// </summary>
        public void jetPackEmitterLocation(Vector2 position, int directionFacing)
        {
            Emitter.PositionData.Position = new Vector3(position.X + 15 * directionFacing, position.Y - 15, 0);
        }

        public void fireThePack()
        {
            Emitter.BurstParticles = 10;
        }
    }
}
