// Stands in for the DPSF particle framework (Dynamic Particle System Framework): a particle system's emitter,
// written from the game's callers.
using Microsoft.Xna.Framework;

namespace DPSF
{
    public class Position3D
    {
        public Vector3 Position;
    }

    public class Orientation3D
    {
        public Quaternion Orientation = Quaternion.Identity;
    }

    /// <summary>
    /// Where a system's particles are born and how many: ParticlesPerSecond while EmitParticlesAutomatically is on,
    /// otherwise the BurstParticles still owed, at the same rate; nothing while Enabled is off.
    /// </summary>
    public class ParticleEmitter
    {
        public Position3D PositionData = new Position3D();
        public Orientation3D OrientationData = new Orientation3D();
        public bool Enabled = true;
        public bool EmitParticlesAutomatically = true;
        public float ParticlesPerSecond = 100;
        public int BurstParticles;

        // The fraction of a particle owed from earlier updates.
        private float mfParticlesOwed;

        /// <summary>
        /// How many particles to emit for this much elapsed time.
        /// </summary>
        internal int GetNumberOfParticlesToEmit(float fElapsedTimeInSeconds)
        {
            if (!Enabled || (!EmitParticlesAutomatically && BurstParticles <= 0))
            {
                mfParticlesOwed = 0;
                return 0;
            }

            mfParticlesOwed += ParticlesPerSecond * fElapsedTimeInSeconds;
            int iNumberToEmit = (int)mfParticlesOwed;
            mfParticlesOwed -= iNumberToEmit;

            if (!EmitParticlesAutomatically)
            {
                iNumberToEmit = MathHelper.Min(iNumberToEmit, BurstParticles);
                BurstParticles -= iNumberToEmit;
            }
            return iNumberToEmit;
        }
    }
}
