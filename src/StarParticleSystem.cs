/*
 * A level's stars: white star sprites that drift away from the emitter and shrink to nothing
 * within two seconds. Level clears every system and then adds one for each level; nothing else
 * uses it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DPSF;

namespace PriraRia
{
    [Serializable]
    class StarParticleSystem : DefaultSpriteParticleSystem
    {
        public StarParticleSystem(Game cGame)
            : base(cGame)
        {
        }

        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level)
        {
            InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager, 50, 50, "Particles/Star/Particle");
            Name = "Stars";

            LoadParticleSystem();
        }

        private void LoadParticleSystem()
        {
            ParticleInitializationFunction = InitializeParticleUsingInitialProperties;
            ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration);
            ParticleEvents.AddEveryTimeEvent(UpdateParticleWidthAndHeightUsingLerp);

            Emitter.ParticlesPerSecond = 25;

            InitialProperties.LifetimeMin = 1.0f;
            InitialProperties.LifetimeMax = 2.0f;
            InitialProperties.VelocityMin = new Vector3(-30, -30, 0);
            InitialProperties.VelocityMax = new Vector3(30, 30, 0);
            InitialProperties.StartSizeMin = 5;
            InitialProperties.StartSizeMax = 15;
        }
    }
}
