/*
 * Wraps a DPSF sprite particle system that emits star sprites with random colors and sizes. The
 * game can later grow, resize, retime or fade these particles. One of the two initializers must be
 * called first. Each sets up the system with its own particle capacity, stores the Level whose
 * game-wide interpolators drive the size animations, and loads the system. The size and lifetime
 * methods then mostly work by writing bounds in InitialProperties, while shrinkParticles acts on a
 * single particle.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using DPSF;
using PriraRia;
#endregion

namespace PriraRia
{
    [System.SerializableAttribute]
    partial class Sparks : DefaultSpriteParticleSystem
    {
        #region Logic Region

        #region Initialize Methods
        /// <summary>
        /// level is used only to reach level.game.interpolators. An initializer must set it before
        /// wellStartUp, slowDeath or shrinkParticles runs.
        /// </summary>
        private Level level;
        private Color colorMin;
        private Color colorMax;
        private float ffSizeMin = 92;
        private float ffSizeMax = 188;
        /// <summary>
        /// These two bounds serve both the random size in InitializeParticleProperties and the
        /// target start sizes in wellStartUp.
        /// </summary>
        private float mfSizeMin = 148;
        private float mfSizeMax = 220;
        public Sparks(Game cGame) : base(cGame) {}

        /// <summary>
        /// Sets up the system with 75 as both particle counts, stores the level and colors, then
        /// calls LoadParticleSystem.
        /// </summary>
        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level, Color colorMin, Color colorMax)
        {
            //Initialize our variables
            InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager, 75, 75, "Particles/Star/Particle");

            this.Name = "Default Sprite Particle System Template";

            //default initial properties

            this.level = level;
            this.colorMin = colorMin;
            this.colorMax = colorMax;

            LoadParticleSystem();
        }

        /// <summary>
        /// Same as AutoInitialize except for 175 particles instead of 75 and loading through
        /// LoadTrailingParticleSystem.
        /// </summary>
        public void InitializeTrailingParticleSystem(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level, Color colorMin, Color colorMax)
        {
            InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager, 175, 175, "Particles/Star/Particle");
            this.Name = "Default Sprite Particle System Template";

            this.level = level;
            this.colorMin = colorMin;
            this.colorMax = colorMax;
            LoadTrailingParticleSystem();
        }

        /// <summary>
        /// Initialize a particle with the initial properties for the system, plus
        /// additional per-particle randomization.
        /// </summary>
        /// <param name="cParticle">Particle whose properties should be initialized.</param>
        public void InitializeParticleProperties(DefaultSpriteParticle cParticle)
        {
            // Lifetime is fixed at 2 seconds, and each particle starts at the emitter's current
            // position.
            cParticle.Lifetime = 2.0f;
            cParticle.Position = Emitter.PositionData.Position;
            #region Velocity
            // Before the rotation below, X velocity falls between -200 and 200 and Y velocity
            // between -200 and -400, so Y is always negative.
            Vector3 v3BoxMin = new Vector3(-200, -200, 0);
            Vector3 v3BoxMax = new Vector3(200, -400, 0);
            cParticle.Velocity = DPSFHelper.RandomVectorBetweenTwoVectors(v3BoxMin, v3BoxMax);

            //Lets take the current orientation of the emitter and make the velocity we set above relative 
            //to the emitters orientation
            cParticle.Velocity = Vector3.Transform(cParticle.Velocity, Emitter.OrientationData.Orientation);
            #endregion

            #region Size
            //Size
            cParticle.Width = cParticle.StartWidth = cParticle.EndWidth = cParticle.Height = cParticle.StartHeight = cParticle.EndHeight = RandomNumber.Next((int)mfSizeMin, (int)mfSizeMax);
            #endregion

            #region Color
            //Color a particle a random color
            cParticle.Color = cParticle.StartColor = cParticle.EndColor = DPSFHelper.RandomColor();
            #endregion

        }

        /// <summary>
        /// Turns emission on with every size bound at zero, then ramps the bounds linearly over
        /// 0.25 s. Start sizes rise to 148–220 and end sizes to 30. Halfway through, the start
        /// bounds are 74–110 and the end bounds 15.
        /// </summary>
        public void wellStartUp()
        {
            this.Enabled = this.Emitter.Enabled = true;
            this.Emitter.EmitParticlesAutomatically = true;

            this.InitialProperties.StartWidthMin = 0;
            this.InitialProperties.StartWidthMax = 0;
            this.InitialProperties.StartHeightMin = 0;
            this.InitialProperties.StartHeightMax = 0;
            this.InitialProperties.EndWidthMin = 0;
            this.InitialProperties.EndWidthMax = 0;
            this.InitialProperties.EndHeightMin = 0;
            this.InitialProperties.EndHeightMax = 0;

            level.game.interpolators.Create(0, 1, 0.25f, Utility.InterpolatorScales.Linear,
                delegate(Utility.Interpolator interp)
                {
                    this.InitialProperties.StartWidthMin = mfSizeMin * interp.Value;
                    this.InitialProperties.StartWidthMax = mfSizeMax * interp.Value;
                    this.InitialProperties.StartHeightMin = mfSizeMin * interp.Value;
                    this.InitialProperties.StartHeightMax = mfSizeMax * interp.Value;
                    this.InitialProperties.EndWidthMin = 30 * interp.Value;
                    this.InitialProperties.EndWidthMax = 30 * interp.Value;
                    this.InitialProperties.EndHeightMin = 30 * interp.Value;
                    this.InitialProperties.EndHeightMax = 30 * interp.Value;
                },
                delegate(Utility.Interpolator a)
                {
                    // The completion callback sets automatic emission to true once the ramp ends.
                    this.Emitter.EmitParticlesAutomatically = true;
                });
        }

        #endregion

        /// <summary>
        /// Min and max are both 0.7, so the lifetime taken from InitialProperties is 0.7 seconds
        /// with no random spread.
        /// </summary>
        public void changeLifeTime()
        {
            this.InitialProperties.LifetimeMax = 0.7f;
            this.InitialProperties.LifetimeMin = 0.7f;
        }

        /// <summary>
        /// Start sizes fall between 30 and 58, and every end size is 35.
        /// </summary>
        public void changeSize()
        {
            float start = 30;
            float startMax = 58;
            float end = 35;

            this.InitialProperties.StartWidthMin = start;
            this.InitialProperties.StartWidthMax = startMax;
            this.InitialProperties.StartHeightMin = start;
            this.InitialProperties.StartHeightMax = startMax;
            this.InitialProperties.EndWidthMin = end;
            this.InitialProperties.EndWidthMax = end;
            this.InitialProperties.EndHeightMin = end;
            this.InitialProperties.EndHeightMax = end;
        }

        /// <summary>
        /// Over 0.5 s on a cubic curve, every size bound is set to the interpolated value itself,
        /// which runs from 1 down to 0. The values are not scaled by the earlier sizes.
        /// </summary>
        public void slowDeath()
        {
            level.game.interpolators.Create(1, 0, 0.5f, Utility.InterpolatorScales.Cubic,
                delegate(Utility.Interpolator interp)
                {
                    this.InitialProperties.StartWidthMin = interp.Value;
                    this.InitialProperties.StartWidthMax = interp.Value;
                    this.InitialProperties.StartHeightMin = interp.Value;
                    this.InitialProperties.StartHeightMax = interp.Value;
                    this.InitialProperties.EndWidthMin = interp.Value;
                    this.InitialProperties.EndWidthMax = interp.Value;
                    this.InitialProperties.EndHeightMin = interp.Value;
                    this.InitialProperties.EndHeightMax = interp.Value;
                },
                delegate(Utility.Interpolator end)
                {
                    // Once the fade reaches 0, automatic emission is switched off.
                    this.Emitter.EmitParticlesAutomatically = false;
                });
        }

        /// <summary>
        /// Each call starts its own 0.5 s interpolator, with no completion callback.
        /// </summary>
        public void shrinkParticles(DefaultSpriteParticle cParticle, float fElapsedTimeInSeconds)
        {
            level.game.interpolators.Create(1, 0, 0.5f, Utility.InterpolatorScales.Cubic,

                delegate(Utility.Interpolator interp)
                {
                    // The factor is applied to the current Size on every step, so the factors
                    // compound. After steps at 0.9 and 0.8, the size is 0.72 of its starting
                    // value.
                    cParticle.Size *= interp.Value;
                },
                 null);
        }

        #region Protected Update Methods

        /// <summary>
        /// Per-particle update hook; does nothing.
        /// </summary>
        /// <param name="cParticle">Current particle.</param>
        /// <param name="fElapsedTimeInSeconds">Elapsed Time in Seconds.</param>
        protected void UpdateParticleFunctionExample(DefaultSpriteParticle cParticle, float fElapsedTimeInSeconds) {}

        /// <summary>
        /// Per-system update hook; does nothing.
        /// </summary>
        /// <param name="fElapsedTimeInSeconds">Elapsed Time in Seconds.</param>
        protected void UpdateParticleSystemFunctionExample(float fElapsedTimeInSeconds)
        {
        }

        #endregion
        #endregion
    }
}
