/*
 * Renders a ring of star sprites that orbit the emitter on a sphere, and lets the game change the
 * sphere's radius, particle count and spin pattern while it runs. AutoInitialize must run first:
 * it sets up the DPSF system and keeps the Level whose interpolators drive the timed radius
 * change. The public methods do not touch particles directly. They change shared fields and queue
 * one-time particle events, which DPSF runs on every live particle at its next update. Each
 * particle keeps its offset from the emitter in sEmitterIndependentPosition, and its drawn
 * Position is rebuilt from that offset plus the emitter position.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using DPSF;

namespace PriraRia
{
    [Serializable]
    class AntiGravSuitEffect : DPSFDefaultSpriteParticleSystem<SphereParticle, DefaultPointSpriteParticleVertex>
    {

        int miNumberOfParticles = 15;
        float mfSphereRadius = 20.0f;
        double angleOfFire;
        Level level;
        float initialVelocity;
        /// <summary>
        /// Top pivot speed in radians per second; each particle gets a random fraction of it.
        /// </summary>
        float mfParticlePivotRotationMaxSpeed = MathHelper.ToRadians(90);
        /// <summary>
        /// Shared spin axis used when all particles are made to travel the same way; it is replaced
        /// on every MakeParticlesTravelInTheSameDirection call.
        /// </summary>
        Vector3 mfParticlePivotRotationDirection = DPSFHelper.RandomNormalizedVector();
        protected Color colorMin;
        protected Color colorMax;


        public AntiGravSuitEffect(Game cGame)
            :base(cGame) { }

        protected override void SetRenderState(RenderState cRenderState)
        {
            // Call the base class's method first
            base.SetRenderState(cRenderState);

            // Sets additive blending, so each sprite's color is added to what is already drawn and
            // overlapping stars brighten instead of hiding each other. The base call comes first
            // so this setting is not overwritten.
            cRenderState.DestinationBlend = Blend.One;
        }


        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level)
        {

            // miNumberOfParticles (15) is both the starting and the maximum particle count.
            InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager,
                

                miNumberOfParticles, miNumberOfParticles, "Particles/Star/Particle");

            this.level = level;
            colorMin = Color.Red;
            colorMax = Color.Beige;


            // Specify the Name for this ParticleSystem
            Name = "Sphere";

            // Load the ParticleSystem with the Content Manager
            LoadParticleSystem();
        }

        private void LoadParticleSystem()
        {
            // Each new particle is set up by InitializeParticleProperties, and every particle is
            // placed on its orbit around the emitter on every update.
            ParticleInitializationFunction = InitializeParticleProperties;
            ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionToRotateAroundEmitter);
        }

        public void HideEffect()
        {
            // This only stops new emission; particles already alive are not removed here.
            Emitter.EmitParticlesAutomatically = false;
        }

        public void ShowEffect()
        {
            Emitter.EmitParticlesAutomatically = true;
        }


        // This function gets called whenever a particle needs to be initialized/reset
        // NOTE: This function CAN be renamed, but the rest of the function must stay the same to match the Delegate
        public void InitializeParticleProperties(SphereParticle cParticle)
        {
            // Reset the Lifetime of the Particle
            cParticle.Lifetime = 0.0f;

            // Set the Position the same as the Emitter Position
            cParticle.Position = Emitter.PositionData.Position;

            // Set the position of the particle from the center of the sphere... to default

            cParticle.sEmitterIndependentPosition.X = mfSphereRadius; //point on the surface of sphere 

            // Pivot the particle to random points around the sphere
            // YPR = Yaw Pitch Roll, Z = Roll, X = Pitch, Y = Yaw
            cParticle.sEmitterIndependentPosition = DPSFHelper.PointOnSphere(DPSFHelper.RandomNumberBetween(0.0f, MathHelper.TwoPi),
                                                                             DPSFHelper.RandomNumberBetween(0.0f, MathHelper.TwoPi),
                                                                             mfSphereRadius);

            cParticle.Size = 10.0f;

            // Each particle gets its own mix between the two colors from four independent random
            // weights.
            cParticle.Color = DPSFHelper.LerpColor(colorMax, colorMin, RandomNumber.NextFloat(), RandomNumber.NextFloat(), RandomNumber.NextFloat(), RandomNumber.NextFloat());

            // YPR = Yaw Pitch Roll, Z = Roll, X = Pitch, Y = Yaw
            cParticle.sPivotRotationVelocity = DPSFHelper.RandomNormalizedVector() * mfParticlePivotRotationMaxSpeed * RandomNumber.NextFloat();
        }



        // This particle event pivots/rotates a particle around the Emitter's position over time
        protected void UpdateParticlePositionToRotateAroundEmitter(SphereParticle cParticle, float fElapsedTimeInSeconds)
        {
            // Turns angular velocity into this frame's rotation. For example, at the 90 degree per
            // second maximum and a 1/60 second frame, the offset turns 1.5 degrees. The vector's
            // Y, X and Z feed yaw, pitch and roll.
            Vector3 AccumPivotRotationVelocity = (cParticle.sPivotRotationVelocity * fElapsedTimeInSeconds);

            // Create a Rotation Matrix from the Velocity Vector
            Matrix RotationMatrix = Matrix.CreateFromYawPitchRoll(AccumPivotRotationVelocity.Y, AccumPivotRotationVelocity.X, AccumPivotRotationVelocity.Z);

            // Rotate the EmitterIndependentPosition around the Center (Zero) of the Emitter
            cParticle.sEmitterIndependentPosition = DPSF.PivotPoint3D.RotatePosition(RotationMatrix, Vector3.Zero, cParticle.sEmitterIndependentPosition);

            // Translate the Particle by the EmitterPosition
            cParticle.Position = cParticle.sEmitterIndependentPosition + Emitter.PositionData.Position;
        }

        //this grabs the individual point and makes its current distance from center as mfSphereRadius
        protected void UpdateParticleDistanceFromEmitter(SphereParticle cParticle, float fElapsedTimeInSeconds)
        {
            // Normalize the distance from the particle to the emitter, and then multiply it back up by the sphere radius
            Vector3 mfDistToParticle = cParticle.sEmitterIndependentPosition;
            // Keeps the direction but resets the length to the radius: offset (30, 40, 0) with
            // radius 20 becomes (12, 16, 0). Only the offset changes here; Position is rebuilt
            // from it by UpdateParticlePositionToRotateAroundEmitter.
            mfDistToParticle.Normalize();
            cParticle.sEmitterIndependentPosition = mfDistToParticle * mfSphereRadius;
        }

        protected void KillParticles(SphereParticle cParticle, float fElapsedTimeInSeconds)
        {
            // Replaces the Lifetime of 0 and Size of 10 set in InitializeParticleProperties, for
            // every particle alive when the event runs.
            cParticle.Lifetime = 1.0f;
            cParticle.Size = 40.0f;
        }

        protected void UpdateParticlePivotRotationVelocityRandomly(SphereParticle cParticle, float fElapsedTimeInSeconds)
        {
            // YPR = Yaw Pitch Roll, Z = Roll, X = Pitch, Y = Yaw
            cParticle.sPivotRotationVelocity = DPSFHelper.RandomNormalizedVector() * mfParticlePivotRotationMaxSpeed * RandomNumber.NextFloat(); 
        }

        /// <summary>
        /// All particles share one axis but each gets its own random speed up to the maximum, so
        /// they circle the same way at different rates.
        /// </summary>
        protected void UpdateParticlePivotRotationVelocityToBeTheSame(SphereParticle cParticle, float fElapsedTimeInSeconds)
        {
            // YPR = Yaw Pitch Roll, Z = Roll, X = Pitch, Y = Yaw
            cParticle.sPivotRotationVelocity = mfParticlePivotRotationDirection * mfParticlePivotRotationMaxSpeed * RandomNumber.NextFloat();
        }


        // Change Sphere Radius Functions
        public void ChangeSphereRadius(float fNewRadius)
        {
            mfSphereRadius = fNewRadius;

            // Clamps the radius to at least 1, so a request of 0.3 becomes 1. The one-time event
            // then snaps every live particle onto the new radius at the next update, instead of
            // waiting for new particles.
            if (mfSphereRadius < 1.0f)
                mfSphereRadius = 1.0f;

            //function for recalculating some things is called (UpdateParticleDistanceFromEmitter)
            ParticleEvents.AddOneTimeEvent(new UpdateParticleDelegate(this.UpdateParticleDistanceFromEmitter));
        }

        public void ChangeSphereRadiusOverTime(float fAmountToChange)
        {
            InternalSimulationSpeed = 1;
            if (mfSphereRadius < 1.0f)
                mfSphereRadius = 1.0f;

            // Change the Number Of Particles to make the Sphere Heavier/Lighter
            ChangeNumberOfParticles(150);

            // Kill the old Particles
            ParticleEvents.AddOneTimeEvent(new UpdateParticleDelegate(this.KillParticles));

            // fAmountToChange is handed straight to the interpolator next to the value 1 and is
            // not added to the current radius. Each step writes the current value into
            // mfSphereRadius and queues another snap event, so the sphere visibly resizes. The end
            // callback does nothing.
            level.game.interpolators.Create(1, fAmountToChange, 1, Utility.InterpolatorScales.Linear, interp =>
            {
                mfSphereRadius = interp.Value;

                ParticleEvents.AddOneTimeEvent(new UpdateParticleDelegate(this.UpdateParticleDistanceFromEmitter));
            },

            end =>
            {

            });
        }

        public void MakeParticlesTravelInTheSameDirection()
        {
            // Picks a fresh random axis on every call and applies it to all live particles at
            // their next update.
            mfParticlePivotRotationDirection = DPSFHelper.RandomNormalizedVector();
            ParticleEvents.AddOneTimeEvent(new UpdateParticleDelegate(this.UpdateParticlePivotRotationVelocityToBeTheSame));
        }

        public void MakeParticlesTravelInRandomDirections()
        {
            // Gives each live particle its own random axis and speed again, which undoes a shared
            // direction.
            ParticleEvents.AddOneTimeEvent(new UpdateParticleDelegate(this.UpdateParticlePivotRotationVelocityRandomly));
        }

        // For changing the total number of particles
        public void ChangeNumberOfParticles(int iAmountToChange)
        {
            // Change the Max Number Of Particles Allowed
            MaxNumberOfParticlesAllowed = iAmountToChange;

            // A negative request falls back to 50 (for example, -5 gives 50), while zero is kept.
            // The allocated buffer is then sized to the same value.
            if (MaxNumberOfParticlesAllowed < 0)
                MaxNumberOfParticlesAllowed = 50;

            NumberOfParticlesAllocatedInMemory = MaxNumberOfParticlesAllowed;
        }
    }
}
