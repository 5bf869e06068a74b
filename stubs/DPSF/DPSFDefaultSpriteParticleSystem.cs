// Stands in for the DPSF particle framework (Dynamic Particle System Framework): the sprite particle system the
// game's particle systems derive from, written from the game's callers. Particles are sprites in world pixels,
// drawn with the system's own SpriteBatch.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DPSF
{
    /// <summary>
    /// A system of sprite particles: its Emitter gives birth to particles, ParticleInitializationFunction sets up
    /// each new one, ParticleEvents change the live ones on every update, and a particle dies once it has lived its
    /// Lifetime. The Vertex type is not used: particles are drawn with a SpriteBatch.
    /// </summary>
    public class DPSFDefaultSpriteParticleSystem<Particle, Vertex> : IDPSFParticleSystem
        where Particle : DefaultSpriteParticle, new()
    {
        public delegate void UpdateParticleDelegate(Particle cParticle, float fElapsedTimeInSeconds);
        public delegate void InitializeParticleDelegate(Particle cParticle);

        /// <summary>
        /// Functions run on the live particles at each update: every-time events on every update, one-time events
        /// once, at the next update, on the particles alive then.
        /// </summary>
        public class CParticleEvents
        {
            private List<UpdateParticleDelegate> mcEveryTimeEvents = new List<UpdateParticleDelegate>();
            private List<UpdateParticleDelegate> mcOneTimeEvents = new List<UpdateParticleDelegate>();

            public void AddEveryTimeEvent(UpdateParticleDelegate cFunction)
            {
                mcEveryTimeEvents.Add(cFunction);
            }

            public void AddOneTimeEvent(UpdateParticleDelegate cFunction)
            {
                mcOneTimeEvents.Add(cFunction);
            }

            public void RemoveAllEvents()
            {
                mcEveryTimeEvents.Clear();
                mcOneTimeEvents.Clear();
            }

            internal void Update(List<Particle> cParticles, float fElapsedTimeInSeconds)
            {
                // One-time events added while these run wait for the next update.
                List<UpdateParticleDelegate> cOneTimeEvents = mcOneTimeEvents;
                mcOneTimeEvents = new List<UpdateParticleDelegate>();

                foreach (Particle cParticle in cParticles)
                {
                    foreach (UpdateParticleDelegate cFunction in mcEveryTimeEvents)
                        cFunction(cParticle, fElapsedTimeInSeconds);
                    foreach (UpdateParticleDelegate cFunction in cOneTimeEvents)
                        cFunction(cParticle, fElapsedTimeInSeconds);
                }
            }
        }

        private List<Particle> mcActiveParticles = new List<Particle>();
        private List<Particle> mcFreeParticles = new List<Particle>();
        private Texture2D mcTexture;
        private SpriteBatch mcSpriteBatch;
        private RenderState mcRenderState = new RenderState();

        public string Name { get; set; }
        public ParticleEmitter Emitter { get; private set; }
        public CInitialPropertiesForSprite InitialProperties { get; private set; }
        public CParticleEvents ParticleEvents { get; private set; }
        public RandomNumbers RandomNumber { get; private set; }
        public InitializeParticleDelegate ParticleInitializationFunction { get; set; }
        public ParticleTypes ParticleType { get; private set; }
        public SpriteBatchSettings SpriteBatchSettings { get; private set; }
        public DPSFEffect Effect { get; private set; }

        /// <summary>
        /// When false the system is not updated: its particles stand still and none are born.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// When false the system is not drawn.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Systems with a lower DrawOrder are drawn first.
        /// </summary>
        public int DrawOrder { get; set; }

        /// <summary>
        /// How many particles may be alive at once.
        /// </summary>
        public int MaxNumberOfParticlesAllowed { get; set; }

        /// <summary>
        /// Multiplies the elapsed time of every update (1 = normal speed).
        /// </summary>
        public float InternalSimulationSpeed { get; set; }

        public DPSFDefaultSpriteParticleSystem(Game cGame)
        {
            Emitter = new ParticleEmitter();
            InitialProperties = new CInitialPropertiesForSprite();
            ParticleEvents = new CParticleEvents();
            RandomNumber = new RandomNumbers();
            ParticleInitializationFunction = InitializeParticleUsingInitialProperties;
            SpriteBatchSettings = new SpriteBatchSettings();
            Enabled = true;
            Visible = true;
            InternalSimulationSpeed = 1;
        }

        /// <summary>
        /// How many particles are alive.
        /// </summary>
        public int NumberOfActiveParticles
        {
            get { return mcActiveParticles.Count; }
        }

        /// <summary>
        /// The particles held in memory, alive or waiting to be born; setting it allocates or frees particles
        /// (freeing live ones when there are more than the new number).
        /// </summary>
        public int NumberOfParticlesAllocatedInMemory
        {
            get { return mcActiveParticles.Count + mcFreeParticles.Count; }
            set
            {
                while (NumberOfParticlesAllocatedInMemory < value)
                    mcFreeParticles.Add(new Particle());
                int iNumberToFree = NumberOfParticlesAllocatedInMemory - value;
                if (iNumberToFree > 0)
                {
                    int iFreeToFree = MathHelper.Min(iNumberToFree, mcFreeParticles.Count);
                    mcFreeParticles.RemoveRange(0, iFreeToFree);
                    mcActiveParticles.RemoveRange(0, iNumberToFree - iFreeToFree);
                }
            }
        }

        /// <summary>
        /// Makes this a sprite system: allocates iNumberOfParticlesToAllocate particles, allows at most
        /// iMaxNumberOfParticlesToAllow alive, and loads the texture through the given ContentManager.
        /// </summary>
        public void InitializeSpriteParticleSystem(GraphicsDevice cGraphicsDevice, ContentManager cContentManager,
            int iNumberOfParticlesToAllocate, int iMaxNumberOfParticlesToAllow, string sTextureAssetName)
        {
            ParticleType = ParticleTypes.Sprite;
            mcSpriteBatch = new SpriteBatch(cGraphicsDevice);
            mcTexture = cContentManager.Load<Texture2D>(sTextureAssetName);
            Effect = new DPSFEffect();
            MaxNumberOfParticlesAllowed = iMaxNumberOfParticlesToAllow;
            NumberOfParticlesAllocatedInMemory = iNumberOfParticlesToAllocate;
        }

        /// <summary>
        /// Ages the live particles, runs the events on them, removes those that have lived their Lifetime, and
        /// gives birth to the particles the emitter asks for.
        /// </summary>
        public void Update(float fElapsedTimeInSeconds)
        {
            fElapsedTimeInSeconds *= InternalSimulationSpeed;

            foreach (Particle cParticle in mcActiveParticles)
                cParticle.ElapsedTime += fElapsedTimeInSeconds;

            ParticleEvents.Update(mcActiveParticles, fElapsedTimeInSeconds);

            for (int i = mcActiveParticles.Count - 1; i >= 0; i--)
            {
                Particle cParticle = mcActiveParticles[i];
                if (cParticle.Lifetime > 0 && cParticle.ElapsedTime >= cParticle.Lifetime)
                {
                    mcActiveParticles.RemoveAt(i);
                    mcFreeParticles.Add(cParticle);
                }
            }

            int iNumberToEmit = Emitter.GetNumberOfParticlesToEmit(fElapsedTimeInSeconds);
            for (int i = 0; i < iNumberToEmit && mcActiveParticles.Count < MaxNumberOfParticlesAllowed; i++)
            {
                Particle cParticle;
                if (mcFreeParticles.Count > 0)
                {
                    cParticle = mcFreeParticles[mcFreeParticles.Count - 1];
                    mcFreeParticles.RemoveAt(mcFreeParticles.Count - 1);
                }
                else
                {
                    cParticle = new Particle();
                }
                cParticle.Reset();
                ParticleInitializationFunction(cParticle);
                mcActiveParticles.Add(cParticle);
            }
        }

        /// <summary>
        /// Draws the live particles with the system's SpriteBatch, its SpriteBatchSettings.TransformationMatrix and
        /// the blending its render state asks for (DestinationBlend One = additive, otherwise alpha blending).
        /// </summary>
        public void Draw()
        {
            SetEffectParameters();
            SetRenderState(mcRenderState);
            BlendState cBlendState = (mcRenderState.DestinationBlend == Blend.One) ? BlendState.Additive : BlendState.NonPremultiplied;

            mcSpriteBatch.Begin(SpriteSortMode.Deferred, cBlendState, null, null, null, null, SpriteBatchSettings.TransformationMatrix);
            float fColorBlendAmount = Effect.Parameters["xColorBlendAmount"].GetValueSingle();
            foreach (Particle cParticle in mcActiveParticles)
            {
                DefaultSpriteTextureCoordinatesParticle cTextureCoordinatesParticle = cParticle as DefaultSpriteTextureCoordinatesParticle;
                Rectangle sSource = (cTextureCoordinatesParticle != null) ? cTextureCoordinatesParticle.TextureCoordinates : mcTexture.Bounds;

                // The particle's colour tints the texture by xColorBlendAmount; its alpha always applies.
                Color sColor = Color.Lerp(Color.White, cParticle.Color, fColorBlendAmount);
                sColor.A = cParticle.Color.A;

                mcSpriteBatch.Draw(mcTexture, new Vector2(cParticle.Position.X, cParticle.Position.Y), sSource, sColor,
                    cParticle.Rotation, new Vector2(sSource.Width / 2.0f, sSource.Height / 2.0f),
                    new Vector2(cParticle.Width / sSource.Width, cParticle.Height / sSource.Height), SpriteEffects.None, 0);
            }
            mcSpriteBatch.End();
        }

        /// <summary>
        /// Sets the Effect's parameters before each draw; the base sets none.
        /// </summary>
        protected virtual void SetEffectParameters()
        {
        }

        /// <summary>
        /// Sets the render state before each draw; the base sets alpha blending.
        /// </summary>
        protected virtual void SetRenderState(RenderState cRenderState)
        {
            cRenderState.DestinationBlend = Blend.InverseSourceAlpha;
        }

        public void RemoveAllParticles()
        {
            mcFreeParticles.AddRange(mcActiveParticles);
            mcActiveParticles.Clear();
        }

        /// <summary>
        /// Frees the particles and the SpriteBatch; the system is not used again.
        /// </summary>
        public void Destroy()
        {
            mcActiveParticles.Clear();
            mcFreeParticles.Clear();
            mcSpriteBatch.Dispose();
            mcSpriteBatch = null;
            mcTexture = null;
        }

        /// <summary>
        /// Fills a new particle from InitialProperties: each value random between its Min and Max, the position
        /// offset from the emitter's, the width and height from one random share of their ranges.
        /// </summary>
        public void InitializeParticleUsingInitialProperties(Particle cParticle)
        {
            CInitialPropertiesForSprite cProperties = InitialProperties;

            cParticle.Lifetime = DPSFHelper.RandomNumberBetween(cProperties.LifetimeMin, cProperties.LifetimeMax);
            cParticle.Position = Emitter.PositionData.Position + DPSFHelper.RandomVectorBetweenTwoVectors(cProperties.PositionMin, cProperties.PositionMax);
            cParticle.Velocity = DPSFHelper.RandomVectorBetweenTwoVectors(cProperties.VelocityMin, cProperties.VelocityMax);
            cParticle.Acceleration = DPSFHelper.RandomVectorBetweenTwoVectors(cProperties.AccelerationMin, cProperties.AccelerationMax);
            cParticle.RotationalVelocity = DPSFHelper.RandomNumberBetween(cProperties.RotationalVelocityMin, cProperties.RotationalVelocityMax);

            if (cProperties.InterpolateBetweenMinAndMaxColors)
                cParticle.StartColor = DPSFHelper.LerpColor(cProperties.StartColorMin, cProperties.StartColorMax, RandomNumber.NextFloat());
            else
                cParticle.StartColor = (RandomNumber.Next(2) == 0) ? cProperties.StartColorMin : cProperties.StartColorMax;
            cParticle.Color = cParticle.EndColor = cParticle.StartColor;

            float fStartAmount = RandomNumber.NextFloat();
            float fEndAmount = RandomNumber.NextFloat();
            cParticle.Width = cParticle.StartWidth = MathHelper.Lerp(cProperties.StartWidthMin, cProperties.StartWidthMax, fStartAmount);
            cParticle.Height = cParticle.StartHeight = MathHelper.Lerp(cProperties.StartHeightMin, cProperties.StartHeightMax, fStartAmount);
            cParticle.EndWidth = MathHelper.Lerp(cProperties.EndWidthMin, cProperties.EndWidthMax, fEndAmount);
            cParticle.EndHeight = MathHelper.Lerp(cProperties.EndHeightMin, cProperties.EndHeightMax, fEndAmount);
        }

        // Default particle events.

        /// <summary>
        /// Adds Acceleration to Velocity and Velocity to Position over the elapsed time.
        /// </summary>
        protected void UpdateParticlePositionAndVelocityUsingAcceleration(Particle cParticle, float fElapsedTimeInSeconds)
        {
            cParticle.Velocity += cParticle.Acceleration * fElapsedTimeInSeconds;
            cParticle.Position += cParticle.Velocity * fElapsedTimeInSeconds;
        }

        /// <summary>
        /// Lerps Color from StartColor to EndColor over the particle's lifetime.
        /// </summary>
        protected void UpdateParticleColorUsingLerp(Particle cParticle, float fElapsedTimeInSeconds)
        {
            cParticle.Color = Color.Lerp(cParticle.StartColor, cParticle.EndColor, cParticle.NormalizedElapsedTime);
        }

        /// <summary>
        /// Adds RotationalVelocity to Rotation over the elapsed time.
        /// </summary>
        protected void UpdateParticleRotationUsingRotationalVelocity(Particle cParticle, float fElapsedTimeInSeconds)
        {
            cParticle.Rotation += cParticle.RotationalVelocity * fElapsedTimeInSeconds;
        }

        /// <summary>
        /// Lerps Width and Height from their start to their end values over the particle's lifetime.
        /// </summary>
        protected void UpdateParticleWidthAndHeightUsingLerp(Particle cParticle, float fElapsedTimeInSeconds)
        {
            cParticle.Width = MathHelper.Lerp(cParticle.StartWidth, cParticle.EndWidth, cParticle.NormalizedElapsedTime);
            cParticle.Height = MathHelper.Lerp(cParticle.StartHeight, cParticle.EndHeight, cParticle.NormalizedElapsedTime);
        }
    }
}
