/*
 * Runs a DPSF sprite particle system that swirls particles around its emitter's position for
 * gravity traps. AutoInitialize loads the system. InitializeGravWell or InitializeAntiWell then
 * registers one per-particle update event, and that event sets acceleration and velocity on every
 * update. The pull event draws particles inward and throws them back out onto a spiral once they
 * arrive. The push event sends particles that reach the centre outward with a tangential kick.
 * startUp and Die switch automatic emission on and off, and Die also cuts every particle's
 * lifetime.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using DPSF;

namespace PriraRia
{
    [Serializable]
    class gravWellParticles : DefaultSpriteParticleSystem
    {
        private Level level;

        private Color colorMin;
        private Color colorMax;

        private float mfSizeMin = 10f;
        private float mfSizeMax = 15f;

        public gravWellParticles(Game cGame)
            : base(cGame)
        {
        }

        /// <summary>
        /// DPSF's initializer gets 40 as both the initial and the maximum particle count, along
        /// with the star texture. Call this first, because the other methods use Emitter and
        /// ParticleEvents.
        /// </summary>
        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level, Color colorMin, Color colorMax)
        {

            // Initialize the DPSF Sprite Particle System with the appropriate values
            base.InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager, 40, 40, @"Particles/Star/Particle");

            // Set the name of this System (friendly name for this template particle system)
            Name = "Default Sprite Particle System Template";
            this.level = level;

            this.colorMin = colorMin;
            this.colorMax = colorMax;

            // Load the Particle System
            LoadParticleSystem();
        }

        /// <summary>
        /// Particles are born at the emitter, coloured between colorMin and colorMax and sized
        /// between mfSizeMin and mfSizeMax, and live until Die cuts their lifetime (a Lifetime of
        /// 0 never ages out). The well's pull or push event sets their acceleration; this moves them.
        /// </summary>
        private void LoadParticleSystem()
        {
            ParticleInitializationFunction = InitializeParticleUsingInitialProperties;
            ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration);

            InitialProperties.LifetimeMin = 0;
            InitialProperties.LifetimeMax = 0;
            InitialProperties.StartColorMin = colorMin;
            InitialProperties.StartColorMax = colorMax;
            InitialProperties.StartSizeMin = mfSizeMin;
            InitialProperties.StartSizeMax = mfSizeMax;
        }

        /// <summary>
        /// Both register methods add events and neither removes one, so calling both would run the
        /// pull and push updates on every particle.
        /// </summary>
        public void InitializeGravWell()
        {
            // Add the AdditionalParticleEvent/Method to be called every time a particle is updated.
            ParticleEvents.AddEveryTimeEvent(UpdateParticleToBlackHoleIn);
        }

        public void InitializeAntiWell()
        {
            // Add the AdditionalParticleEvent/Method to be called every time a particle is updated.
            ParticleEvents.AddEveryTimeEvent(UpdateParticleToWhiteHoleOut);
        }

        /// <summary>
        /// Applies acceleration toward the emitter that grows as the inverse square of half the
        /// distance.
        /// </summary>
        protected void UpdateParticleToBlackHoleIn(DefaultSpriteParticle cParticle, float fElapsedTimeInSeconds)
        {
            Vector3 originPosition = Emitter.PositionData.Position;
            float distance = Vector3.Distance(originPosition, cParticle.Position);
            // A particle that comes within 32 units, or that passes a speed of 2000, counts as
            // arrived and is relaunched.
            if ((distance < 32) || (cParticle.Velocity.Length() > 2000))
            {
                //we made it!
                cParticle.Position += DPSFHelper.RandomPointOnCircleVector3() * 135;

                // The relaunch offset is added to the particle's current position, not to the
                // origin, so its new distance is roughly 135 give or take up to 32.
                Vector3 direction = originPosition - cParticle.Position;
                Vector3 directionNormal = new Vector3(direction.X / direction.Length(), direction.Y / direction.Length(), 0);
                // Rotating (x, y) to (y, -x) gives a sideways direction, so the particle leaves on
                // an orbit-like path instead of falling straight back in.
                Vector3 directionNormalPerp = new Vector3(directionNormal.Y, -directionNormal.X, 0);

                distance = Vector3.Distance(originPosition, cParticle.Position);
                distance /= 2;

                // For example, at distance 100 the halved value is 50, and 5560000 / 2500 gives an
                // acceleration of 2224.
                cParticle.Acceleration = directionNormal * 5560000 * 1 / (distance * distance);
                cParticle.Velocity = directionNormalPerp * 200;
            }
            else
            {
                distance = Vector3.Distance(originPosition, cParticle.Position);
                distance /= 2;
                Vector3 direction = originPosition - cParticle.Position;
                Vector3 directionNormal = new Vector3(direction.X / direction.Length(), direction.Y / direction.Length(), 0);

                cParticle.Acceleration = directionNormal * 5560000 * 1 / (distance * distance);
            }


        }

        /// <summary>
        /// A particle is relaunched only when it comes within 19 units of the emitter.
        /// </summary>
        protected void UpdateParticleToWhiteHoleOut(DefaultSpriteParticle cParticle, float fElapsedTimeInSeconds)
        {

            Vector3 originPosition = Emitter.PositionData.Position;
            float distance = Vector3.Distance(originPosition, cParticle.Position);



            if (distance < 19)
            {

                // This random ring point only chooses a direction; the particle is never placed on
                // it.
                Vector3 particlePos = originPosition + DPSFHelper.RandomPointOnCircleVector3() * 135;


                Vector3 direction = originPosition - particlePos;

                Vector3 directionNormal = new Vector3(direction.X / direction.Length(), direction.Y / direction.Length(), 0);

                // This sideways direction is (-y, x), the opposite rotation to the pull event's
                // (y, -x).
                Vector3 directionNormalPerp = new Vector3(-directionNormal.Y, directionNormal.X, 0);

                // The step is 20 units, away from the random ring point and through the centre.
                cParticle.Position += (directionNormal * 20);


                distance = Vector3.Distance(originPosition, cParticle.Position);
                distance /= 4;

                Vector3 direction2 = originPosition - cParticle.Position;


                direction2.Normalize();
                // Acceleration points toward the origin and scales as 1 over a quarter of the
                // distance; a distance of 20 gives 20000 / 5 = 4000.
                cParticle.Acceleration = direction2 * 20000 * 1 / (distance);
                cParticle.Velocity = (directionNormalPerp * 414) + (directionNormal * 400);

            }
            else
            {


                distance = Vector3.Distance(originPosition, cParticle.Position);
                distance /= 4;
                Vector3 direction = originPosition - cParticle.Position;
                Vector3 directionNormal = new Vector3(direction.X / direction.Length(), direction.Y / direction.Length(), 0);


                // For example, at distance 100 the quartered value is 25, and 201000 / 625 gives
                // about 321.6.
                cParticle.Acceleration = directionNormal * 201000  * 1 / (distance *distance);

            }
        }



        public void Die()
        {
            // Stopping emission first means no new particles appear with the full lifetime.
            Emitter.EmitParticlesAutomatically = false;

            // Add the AdditionalParticleEvent/Method to be called once on every particle.
            ParticleEvents.AddOneTimeEvent(HideParticles);

        }


        protected void HideParticles(DefaultSpriteParticle cParticle, float fElapsedTimeInSeconds)
        {
            // Runs once for every particle that exists when Die is called, so that DPSF ages them
            // out after 0.8 seconds of lifetime.
            cParticle.Lifetime = 0.8f;
        }

        public void startUp()
        {
            Emitter.EmitParticlesAutomatically = true;
        }

    }
}
