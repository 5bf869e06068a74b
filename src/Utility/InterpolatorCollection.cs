/*
 * Keeps a pool of running interpolators that the game creates, advances each frame and can stop
 * all at once. Each Create overload fills in defaults and reuses a pooled Interpolator through
 * Reset. Every method locks the pool, so creating, stopping and updating interpolators never
 * overlap.
 */
using System;
using Microsoft.Xna.Framework;

namespace Utility
{
    public sealed class InterpolatorCollection
    {
        private readonly Pool<Interpolator> interpolators = new Pool<Interpolator>(10, i => i.IsActive);

        public Interpolator Create(float start, float end, Action<Interpolator> step)
        {
            return Create(start, end, 1f, InterpolatorScales.Linear, step, null);
        }

        public Interpolator Create(float start, float end, float length, Action<Interpolator> step)
        {
            return Create(start, end, length, InterpolatorScales.Linear, step, null);
        }

        public Interpolator Create(float start, float end, float length, InterpolatorScaleDelegate scale, Action<Interpolator> step)
        {
            return Create(start, end, length, scale, step, null);
        }

        public Interpolator Create(float start, float end, Action<Interpolator> step, Action<Interpolator> completed)
        {
            // Defaults to a length of 1 and the linear scale.
            return Create(start, end, 1f, InterpolatorScales.Linear, step, completed);
        }

        public Interpolator Create(float start, float end, float length, Action<Interpolator> step, Action<Interpolator> completed)
        {
            return Create(start, end, length, InterpolatorScales.Linear, step, completed);
        }

        public Interpolator Create(float start, float end, float length, InterpolatorScaleDelegate scale, Action<Interpolator> step, Action<Interpolator> completed)
        {
            lock (interpolators)
            {
                Interpolator interpolator = interpolators.New();
                interpolator.Reset(start, end, length, scale, step, completed);
                return interpolator;
            }
        }

        public void killAllInterpolators()
        {
            lock (interpolators)
            {
                for (int i = 0; i < interpolators.ValidCount; i++)
                {
                    interpolators[i].Stop();
                }
            }
        }

        public void Update(GameTime gameTime)
        {
            lock (interpolators)
            {
                for (int i = 0; i < interpolators.ValidCount; i++)
                {
                    interpolators[i].Update(gameTime);
                }
                // Runs after every active interpolator has stepped; the pool was built with
                // IsActive as its test for a valid entry.
                interpolators.CleanUp();
            }
        }
    }
}
