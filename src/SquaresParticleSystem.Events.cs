/*
 * The events half of SquaresParticleSystem: the player's blood. A burst throws the squares out
 * from the emitter; SlowParticles drags them to a stop while a constant downward acceleration
 * pulls them down, and each lives 2 to 4 seconds.
 */
using Microsoft.Xna.Framework;

namespace PriraRia
{
    partial class SquaresParticleSystem
    {
        /// <summary>
        /// Sets up the default events.
        /// </summary>
        public void LoadEvents()
        {
            // Each particle is filled from the initial properties below.
            this.ParticleInitializationFunction = InitializeParticleUsingInitialProperties;

            ParticleEvents.RemoveAllEvents();

            // All particle systems must update their particle's position.
            ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration);

            // Drag: the velocity shrinks on every update.
            ParticleEvents.AddEveryTimeEvent(SlowParticles);

            InitialProperties.LifetimeMin = 2;
            InitialProperties.LifetimeMax = 4;

            // Small white squares, thrown out in every direction, mostly upward.
            InitialProperties.StartSizeMin = 4;
            InitialProperties.StartSizeMax = 10;
            InitialProperties.VelocityMin = new Vector3(-500, -600, 0);
            InitialProperties.VelocityMax = new Vector3(500, 200, 0);

            // Apply a constant downward acceleration to the particles.
            InitialProperties.AccelerationMin = new Vector3(0, 450, 0);
            InitialProperties.AccelerationMax = new Vector3(0, 450, 0);
        }
    }
}
