/*
 * The ball of star sprites that travels with a flying rocket: its particles orbit the emitter on
 * a sphere of mfSphereRadius, coloured between the two colours AutoInitialize gets. Particles never
 * age out, so the ball holds miNumberOfParticles once it has filled; Rocket moves the emitter with
 * the rocket and hides and empties the system when the rocket detonates. Same design as
 * AntiGravSuitEffect.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using DPSF;

namespace PriraRia
{
    [Serializable]
    class SphereParticleSystem : DPSFDefaultSpriteParticleSystem<SphereParticle, DefaultPointSpriteParticleVertex>
    {
        int miNumberOfParticles = 15;
        float mfSphereRadius = 20.0f;
        /// <summary>
        /// Top pivot speed in radians per second; each particle gets a random fraction of it.
        /// </summary>
        float mfParticlePivotRotationMaxSpeed = MathHelper.ToRadians(90);
        Color colorMin;
        Color colorMax;

        public SphereParticleSystem(Game cGame)
            : base(cGame) { }

        protected override void SetRenderState(RenderState cRenderState)
        {
            base.SetRenderState(cRenderState);

            // Additive blending: overlapping stars brighten, so the ball glows.
            cRenderState.DestinationBlend = Blend.One;
        }

        /// <summary>
        /// angleOfFire and initialVelocity are those of a rocket not yet fired (0 and its launch
        /// speed); the ball only follows the emitter, which Rocket moves, so neither is used.
        /// </summary>
        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level,
                                   double angleOfFire, float initialVelocity, Color colorMin, Color colorMax)
        {
            // miNumberOfParticles (15) is both the starting and the maximum particle count.
            InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager,
                                           miNumberOfParticles, miNumberOfParticles, "Particles/Star/Particle");

            this.colorMin = colorMin;
            this.colorMax = colorMax;

            Name = "Sphere";

            LoadParticleSystem();
        }

        private void LoadParticleSystem()
        {
            ParticleInitializationFunction = InitializeParticleProperties;

            // Every particle is placed on its orbit around the emitter on every update.
            ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionToRotateAroundEmitter);

            // Fills the ball within a quarter of a second, and refills it after RemoveAllParticles.
            Emitter.ParticlesPerSecond = 60;
            Emitter.EmitParticlesAutomatically = true;
        }

        protected void InitializeParticleProperties(SphereParticle cParticle)
        {
            // A Lifetime of 0 never ages the particle out.
            cParticle.Lifetime = 0.0f;
            cParticle.Position = Emitter.PositionData.Position;

            // A random point on the sphere, as an offset from the emitter.
            cParticle.sEmitterIndependentPosition = DPSFHelper.PointOnSphere(DPSFHelper.RandomNumberBetween(0.0f, MathHelper.TwoPi),
                                                                             DPSFHelper.RandomNumberBetween(0.0f, MathHelper.TwoPi),
                                                                             mfSphereRadius);

            cParticle.Size = 10.0f;

            // Each particle gets its own mix between the two colors.
            cParticle.Color = DPSFHelper.LerpColor(colorMax, colorMin, RandomNumber.NextFloat(), RandomNumber.NextFloat(), RandomNumber.NextFloat(), RandomNumber.NextFloat());

            // YPR = Yaw Pitch Roll, Z = Roll, X = Pitch, Y = Yaw
            cParticle.sPivotRotationVelocity = DPSFHelper.RandomNormalizedVector() * mfParticlePivotRotationMaxSpeed * RandomNumber.NextFloat();
        }

        // Pivots the particle's offset around the emitter and places it at the emitter plus that offset.
        protected void UpdateParticlePositionToRotateAroundEmitter(SphereParticle cParticle, float fElapsedTimeInSeconds)
        {
            Vector3 AccumPivotRotationVelocity = (cParticle.sPivotRotationVelocity * fElapsedTimeInSeconds);

            Matrix RotationMatrix = Matrix.CreateFromYawPitchRoll(AccumPivotRotationVelocity.Y, AccumPivotRotationVelocity.X, AccumPivotRotationVelocity.Z);

            cParticle.sEmitterIndependentPosition = DPSF.PivotPoint3D.RotatePosition(RotationMatrix, Vector3.Zero, cParticle.sEmitterIndependentPosition);

            cParticle.Position = cParticle.sEmitterIndependentPosition + Emitter.PositionData.Position;
        }

        // Keeps the offset's direction and sets its length to mfSphereRadius.
        protected void UpdateParticleDistanceFromEmitter(SphereParticle cParticle, float fElapsedTimeInSeconds)
        {
            Vector3 mfDistToParticle = cParticle.sEmitterIndependentPosition;
            mfDistToParticle.Normalize();
            cParticle.sEmitterIndependentPosition = mfDistToParticle * mfSphereRadius;
        }

        public void ChangeSphereRadius(float fNewRadius)
        {
            mfSphereRadius = fNewRadius;

            if (mfSphereRadius < 1.0f)
                mfSphereRadius = 1.0f;

            // Snaps every live particle onto the new radius at the next update; new particles start on it.
            ParticleEvents.AddOneTimeEvent(new UpdateParticleDelegate(this.UpdateParticleDistanceFromEmitter));
        }
    }
}
