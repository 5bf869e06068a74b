/*
 * Flame from a jet pack or a thruster. jetPackEmitterLocation moves the emitter to the pack for
 * the owner's position and facing on every frame; fireThePack gives a short burst (the player's
 * double jump) and constantFire switches to a steady flame (the gun ship's thrusters). The flame
 * falls away from the nozzle and shrinks to nothing within 0.4 seconds.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DPSF;

namespace PriraRia
{
    [Serializable]
    class JetPackFire : DefaultSpriteParticleSystem
    {
        public JetPackFire(Game cGame)
            : base(cGame)
        {
        }

        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level)
        {
            InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager, 30, 30, "Particles/Star/Particle");
            Name = "Jet Pack Fire";

            LoadParticleSystem();
        }

        private void LoadParticleSystem()
        {
            ParticleInitializationFunction = InitializeParticleUsingInitialProperties;
            ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration);
            ParticleEvents.AddEveryTimeEvent(UpdateParticleWidthAndHeightUsingLerp);

            // No flame until fireThePack or constantFire asks for one.
            Emitter.EmitParticlesAutomatically = false;
            Emitter.ParticlesPerSecond = 60;

            InitialProperties.LifetimeMin = 0.25f;
            InitialProperties.LifetimeMax = 0.4f;
            InitialProperties.VelocityMin = new Vector3(-20, 80, 0);
            InitialProperties.VelocityMax = new Vector3(20, 160, 0);
            InitialProperties.StartColorMin = Color.OrangeRed;
            InitialProperties.StartColorMax = Color.Yellow;
            InitialProperties.StartSizeMin = 12;
            InitialProperties.StartSizeMax = 20;
        }

        /// <summary>
        /// The pack sits 15 pixels behind and 15 pixels above the given position: behind is +X
        /// when directionFacing is 1 (left) and -X when it is -1 (right).
        /// </summary>
        public void jetPackEmitterLocation(Vector2 position, int directionFacing)
        {
            Emitter.PositionData.Position = new Vector3(position.X + 15 * directionFacing, position.Y - 15, 0);
        }

        /// <summary>
        /// A quarter of a second of flame, which follows the pack as it moves.
        /// </summary>
        public void fireThePack()
        {
            Emitter.BurstParticles = 15;
        }

        public void constantFire()
        {
            Emitter.EmitParticlesAutomatically = true;
        }
    }
}
