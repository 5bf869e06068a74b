/*
 * Sets up a star-textured sprite particle system and keeps a level and a colour range for it.
 * AutoInitialize must run first: it initializes the system, stores its arguments, then loads the
 * system. sideLaser afterwards limits where particles start.
 */
using System;
using DPSF;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
    [Serializable]
    partial class LaserParticleEffect : DefaultSpriteParticleSystem
    {
        private Level level;

        private Color colorMin;
        private Color colorMax;

        private float mfSizeMin = 5.0f;
        private float mfSizeMax = 10.0f;

        public LaserParticleEffect(Game cGame)
            : base(cGame)
        {
        }

        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level, Color colorMin, Color colorMax)
        {
            InitializeSpriteParticleSystem(cGraphicsDevice, cContentManager, 20, 20, "Particles/Star/Particle");
            Name = "Default Sprite Particle System Template";

            // These are stored before LoadParticleSystem is called, so they are already set when
            // loading runs.
            this.level = level;
            this.colorMin = colorMin;
            this.colorMax = colorMax;

            LoadParticleSystem();
        }

        public void sideLaser()
        {
            InitialProperties.PositionMin = new Vector3(21f, -50f, 0f);
            InitialProperties.PositionMax = new Vector3(21f, 50f, 0f);
        }

    }
}
