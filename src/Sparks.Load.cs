/*
 * The loading half of Sparks. Both loads build every particle from InitialProperties, so
 * changeLifeTime, changeSize, wellStartUp and slowDeath shape the particles emitted after them;
 * the sparks fly from the emitter, coloured between colorMin and colorMax, and change size from
 * their start to their end width and height over their lifetime.
 */
using Microsoft.Xna.Framework;

namespace PriraRia
{
    partial class Sparks
    {
        /// <summary>
        /// Sparks for gravity wells and items: 2 seconds of life, thrown upward, sized between
        /// mfSizeMin and mfSizeMax at birth and 30 at death.
        /// </summary>
        private void LoadParticleSystem()
        {
            ParticleInitializationFunction = InitializeParticleUsingInitialProperties;
            ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration);
            ParticleEvents.AddEveryTimeEvent(UpdateParticleWidthAndHeightUsingLerp);

            // About 60 of the 75 particles are alive at a time.
            Emitter.ParticlesPerSecond = 30;

            InitialProperties.LifetimeMin = 2.0f;
            InitialProperties.LifetimeMax = 2.0f;
            InitialProperties.VelocityMin = new Vector3(-200, -200, 0);
            InitialProperties.VelocityMax = new Vector3(200, -400, 0);
            InitialProperties.StartColorMin = colorMin;
            InitialProperties.StartColorMax = colorMax;

            InitialProperties.StartWidthMin = mfSizeMin;
            InitialProperties.StartWidthMax = mfSizeMax;
            InitialProperties.StartHeightMin = mfSizeMin;
            InitialProperties.StartHeightMax = mfSizeMax;
            InitialProperties.EndWidthMin = 30;
            InitialProperties.EndWidthMax = 30;
            InitialProperties.EndHeightMin = 30;
            InitialProperties.EndHeightMax = 30;
        }

        /// <summary>
        /// The trail behind a flying rocket: shorter-lived sparks that drift slowly, sized between
        /// ffSizeMin and ffSizeMax at birth and shrinking to nothing, emitted fast enough to fill
        /// most of the 175 particles.
        /// </summary>
        private void LoadTrailingParticleSystem()
        {
            LoadParticleSystem();

            Emitter.ParticlesPerSecond = 150;

            InitialProperties.LifetimeMin = 0.5f;
            InitialProperties.LifetimeMax = 1.0f;
            InitialProperties.VelocityMin = new Vector3(-50, -50, 0);
            InitialProperties.VelocityMax = new Vector3(50, 50, 0);

            InitialProperties.StartWidthMin = ffSizeMin;
            InitialProperties.StartWidthMax = ffSizeMax;
            InitialProperties.StartHeightMin = ffSizeMin;
            InitialProperties.StartHeightMax = ffSizeMax;
            InitialProperties.EndWidthMin = 0;
            InitialProperties.EndWidthMax = 0;
            InitialProperties.EndHeightMin = 0;
            InitialProperties.EndHeightMax = 0;
        }
    }
}
