using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DPSF;

namespace PriraRia
{
    [System.Serializable()]
    class MultipleParticleImagesParticleSystem : DefaultSpriteTextureCoordinatesParticleSystem
    {
        private Level level;
        private Rectangle msBody0Coordinates = new Rectangle(1400, 0, 200, 200);
        private Rectangle msBody1Coordinates = new Rectangle(0   , 0, 200, 200);
        private Rectangle msBody2Coordinates = new Rectangle(200 , 0, 200, 200);
        private Rectangle msBody3Coordinates = new Rectangle(400 , 0, 200, 200);
        private Rectangle msBody4Coordinates = new Rectangle(600 , 0, 200, 200);
        private Rectangle msBody5Coordinates = new Rectangle(800 , 0, 200, 200);
        private Rectangle msBody6Coordinates = new Rectangle(1000, 0, 200, 200);
        private Rectangle msBody7Coordinates = new Rectangle(1200, 0, 200, 200);
        private int i;
        public float mfBounciness = 0.35f;

        public MultipleParticleImagesParticleSystem(Game cGame)
          : base(cGame)
        { }

        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level)
        {
            this.level = level;
            this.DrawOrder = 3;
            //Specify the texture and initial amount of particles we will need.
            InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager, 10, 10,
                                           @"Particles/BodyParts/bodyParts");
            this.Name = "Multiple Particle Images";

            // Set the emission variables
            this.Emitter.ParticlesPerSecond = 10000;


            // Now load the events
            this.LoadEvents();
        }

        protected override void SetEffectParameters()
        {
            // We must call the base version first.
            base.SetEffectParameters();

            // Now set specific parameters for this system.
            Effect.Parameters["xColorBlendAmount"].SetValue(0.0f);
        }

        protected override void SetRenderState(RenderState cRenderState)
        {
            // We can use the default alpha blending.
            base.SetRenderState(cRenderState);
        }


        // _____ PARTICLE FUNCTIONALITY - EVENTS ________________________________________________________________

        /// <summary>
        /// Sets up the default events.
        /// </summary>
        public void LoadEvents()
        {

            // The main particle initialization function for this system assigns each particle its texture coordinates.
            this.ParticleInitializationFunction = InitializeParticleWithTextureCoordinates;

            // Just remove all the events that were set and add in some local events.
            ParticleEvents.RemoveAllEvents();

            // All particle systems must update their particle's position.
            ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration);

            // All particle systems must update the particle's color.
            ParticleEvents.AddEveryTimeEvent(UpdateParticleColorUsingLerp);

            // We want the particles to rotate.  We'll use the straight forward approach - apply the particle's rotational velocity to its rotation. 
            ParticleEvents.AddEveryTimeEvent(UpdateParticleRotationUsingRotationalVelocity);




            // Now just configure the various particle settings.

            //// This system will be emitted right above the camera.
            Emitter.PositionData.Position = new Vector3(0.0f, 50.0f, 0.0f);


            //// The particles for this system will have a lifetime of (20.0 seconds).
            InitialProperties.LifetimeMin = 20;
            InitialProperties.LifetimeMax = 20;

            //// The particles will be emitted from a 0x0x0 location - a single point.
            InitialProperties.PositionMin = Vector3.Zero;
            InitialProperties.PositionMax = Vector3.Zero;

            //// Set the starting size for the particles.
            InitialProperties.StartSizeMin = 100;
            InitialProperties.StartSizeMax = 100;

            //// Set the starting color for the particles to be solid white.
            InitialProperties.StartColorMin = Color.White;
            InitialProperties.StartColorMax = Color.White;
            InitialProperties.InterpolateBetweenMinAndMaxColors = false; // Since we are only using one color choice, we don't need to interpolate colors settings.

            //// Specify the velocity for the particles to spread them everywhere.
            InitialProperties.VelocityMin = new Vector3(-100, -400, 0);
            InitialProperties.VelocityMax = new Vector3(100, -250, 0);

            //// Apply a constant downward acceleration to the particles.
            InitialProperties.AccelerationMin = new Vector3(0, 450, 0);
            InitialProperties.AccelerationMax = new Vector3(0, 450, 0);


            InitialProperties.RotationalVelocityMin = MathHelper.ToRadians(-270.0f);
            InitialProperties.RotationalVelocityMax = MathHelper.ToRadians(270.0f);
        }

        public void InitializeParticleWithTextureCoordinates(DefaultSpriteTextureCoordinatesParticle cParticle)
        {
            // Call the default initialize particle function.
            InitializeParticleUsingInitialProperties(cParticle);

            switch (i)
            {
                case 0:
                    // Set the texture coordinates for the particle.
                    cParticle.SetTextureCoordinates(msBody0Coordinates.Left, msBody0Coordinates.Bottom, msBody0Coordinates.Right, msBody0Coordinates.Top);
                    break;
                case 1:
                    // Set the texture coordinates for the particle.
                    cParticle.SetTextureCoordinates(msBody1Coordinates.Left, msBody1Coordinates.Bottom, msBody1Coordinates.Right, msBody1Coordinates.Top);
                    break;
                case 2:
                    // Set the texture coordinates for the particle.
                    cParticle.SetTextureCoordinates(msBody2Coordinates.Left, msBody2Coordinates.Bottom, msBody2Coordinates.Right, msBody2Coordinates.Top);
                    break;
                case 3:
                    // Set the texture coordinates for the particle.
                    cParticle.SetTextureCoordinates(msBody3Coordinates.Left, msBody3Coordinates.Bottom, msBody3Coordinates.Right, msBody3Coordinates.Top);
                    break;
                case 4:
                    // Set the texture coordinates for the particle.
                    cParticle.SetTextureCoordinates(msBody4Coordinates.Left, msBody4Coordinates.Bottom, msBody4Coordinates.Right, msBody4Coordinates.Top);
                    break;
                case 5:
                    // Set the texture coordinates for the particle.
                    cParticle.SetTextureCoordinates(msBody5Coordinates.Left, msBody5Coordinates.Bottom, msBody5Coordinates.Right, msBody5Coordinates.Top);
                    break;
                case 6:
                    // Set the texture coordinates for the particle.
                    cParticle.SetTextureCoordinates(msBody6Coordinates.Left, msBody6Coordinates.Bottom, msBody6Coordinates.Right, msBody6Coordinates.Top);
                    break;
                case 7:
                    // Set the texture coordinates for the particle.
                    cParticle.SetTextureCoordinates(msBody7Coordinates.Left, msBody7Coordinates.Bottom, msBody7Coordinates.Right, msBody7Coordinates.Top);
                    break;
                default:
                    cParticle.SetTextureCoordinates(msBody4Coordinates.Left, msBody4Coordinates.Bottom, msBody4Coordinates.Right, msBody4Coordinates.Top);
                    break;
            }
            i = (i + 1) % 8;
        }

        protected void BounceOffFloor(DefaultSpriteParticle cParticle, float fElapsedTimeInSeconds)
        {
        }
    }
}
