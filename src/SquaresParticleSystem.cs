/*
 * A DPSF sprite particle system that draws white square particles; AutoInitialize must run first
 * to store the level, set up the system and call LoadEvents.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using DPSF;
namespace PriraRia
{
    /// <summary>
    /// Sprite particle system that emits small white squares.
    /// </summary>
    [Serializable()]
    partial class SquaresParticleSystem : DefaultSpriteParticleSystem
    {
        private Level level;

        public SquaresParticleSystem(Game cGame) : base(cGame) {}

        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level)
        {
            this.level = level;
            // A pool of 220 particles; at 10000 emitted per second the pool fills in about 22 ms
            // of emission.
            base.InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager, 220, 220, "Particles/Square/WhiteSquare2");
            DrawOrder = 4;
            base.Name = "Blood";
            base.Emitter.ParticlesPerSecond = 10000;

            LoadEvents();
        }

        protected override void SetEffectParameters()
        {
            base.SetEffectParameters();
        }

        protected override void SetRenderState(RenderState cRenderState)
        {
            base.SetRenderState(cRenderState);
        }

        protected void SlowParticles(DefaultSpriteParticle cParticle, float fElapsedTimeInSeconds)
        {
            // Multiplies velocity by 0.94 per call without using elapsed time, so a speed of 100
            // drops to 94, then about 88.4; the damping rate depends on how often it runs.
            cParticle.Velocity = cParticle.Velocity * 0.94f;
        }
    }
}
