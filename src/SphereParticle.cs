/*
 * Extends DPSF's sprite particle with an emitter-independent position and a pivot rotation
 * velocity, which are zeroed on Reset and copied along with the base fields.
 */
using DPSF;
using Microsoft.Xna.Framework;
using System;

namespace PriraRia
{
    [Serializable]
    internal class SphereParticle : DPSF.DefaultSpriteParticle
    {
        public Vector3 sEmitterIndependentPosition;
        public Vector3 sPivotRotationVelocity;

        public override void Reset()
        {
            base.Reset();

            sEmitterIndependentPosition = Vector3.Zero;
            sPivotRotationVelocity = Vector3.Zero;
        }

        public override void CopyFrom(DPSFParticle ParticleToCopy)
        {
            base.CopyFrom(ParticleToCopy);

            // The cast throws InvalidCastException when the source particle is not a
            // SphereParticle.
            SphereParticle tSphereParticleToCopy = (SphereParticle)ParticleToCopy;
            this.sEmitterIndependentPosition = tSphereParticleToCopy.sEmitterIndependentPosition;
            this.sPivotRotationVelocity = tSphereParticleToCopy.sPivotRotationVelocity;
        }
    }
}
