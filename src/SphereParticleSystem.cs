/*
 * The ball of star sprites that travels with a flying rocket: AntiGravSuitEffect's sphere of stars
 * orbiting the emitter, coloured between the two colours AutoInitialize gets. Rocket moves the
 * emitter with the rocket and hides and empties the system when the rocket detonates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PriraRia
{
    [Serializable]
    class SphereParticleSystem : AntiGravSuitEffect
    {
        public SphereParticleSystem(Game cGame)
            : base(cGame) { }

        /// <summary>
        /// angleOfFire and initialVelocity are those of a rocket not yet fired (0 and its launch
        /// speed); the ball only follows the emitter, which Rocket moves, so neither is used.
        /// </summary>
        public void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, Level level,
                                   double angleOfFire, float initialVelocity, Color colorMin, Color colorMax)
        {
            AutoInitialize(cGraphicsDevice, cContentManager, level);

            this.colorMin = colorMin;
            this.colorMax = colorMax;
        }
    }
}
