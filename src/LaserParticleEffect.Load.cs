/*
 * The loading half of LaserParticleEffect: star sparks born at the emitter (or where sideLaser
 * puts them), coloured between colorMin and colorMax, sized between mfSizeMin and mfSizeMax and
 * shrinking to nothing over half a second to a second.
 */
using Microsoft.Xna.Framework;

namespace PriraRia
{
    partial class LaserParticleEffect
    {
        private void LoadParticleSystem()
        {
            ParticleInitializationFunction = InitializeParticleUsingInitialProperties;
            ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration);
            ParticleEvents.AddEveryTimeEvent(UpdateParticleWidthAndHeightUsingLerp);

            Emitter.ParticlesPerSecond = 20;

            InitialProperties.LifetimeMin = 0.5f;
            InitialProperties.LifetimeMax = 1.0f;
            InitialProperties.VelocityMin = new Vector3(-20, -20, 0);
            InitialProperties.VelocityMax = new Vector3(20, 20, 0);
            InitialProperties.StartColorMin = colorMin;
            InitialProperties.StartColorMax = colorMax;
            InitialProperties.StartSizeMin = mfSizeMin;
            InitialProperties.StartSizeMax = mfSizeMax;
        }
    }
}
