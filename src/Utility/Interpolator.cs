using System;
using Microsoft.Xna.Framework;

namespace Utility
{
    /// <summary>
    /// Delegate for a custom float interpolation method
    /// </summary>
    /// <param name="progress">In-progress float between 0 and 1</param>
    /// <returns>The modified float</returns>
    public delegate float InterpolatorScaleDelegate(float progress);

    /// <summary>
    /// Moves Value from start to end over a length in seconds, shaped by a scale. Calls step on every
    /// update and, once the end is reached, completed when it is not null.
    /// </summary>
    public sealed class Interpolator
    {
        private float start;
        private float end;
        private float length;
        private InterpolatorScaleDelegate scale;
        private Action<Interpolator> step;
        private Action<Interpolator> completed;
        private float elapsed;

        public float Value { get; private set; }

        public bool IsActive { get; private set; }

        public void Reset(float start, float end, float length, InterpolatorScaleDelegate scale, Action<Interpolator> step, Action<Interpolator> completed)
        {
            this.start = start;
            this.end = end;
            this.length = length;
            this.scale = scale;
            this.step = step;
            this.completed = completed;
            elapsed = 0;
            Value = start;
            IsActive = true;
        }

        /// <summary>
        /// Ends the interpolator without calling completed.
        /// </summary>
        public void Stop()
        {
            IsActive = false;
        }

        public void Update(GameTime gameTime)
        {
            if (!IsActive)
                return;
            elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            float progress = elapsed / length;
            if (progress < 1)
            {
                Value = start + (end - start) * scale(progress);
                step(this);
                return;
            }
            // The last step gives exactly the end value.
            Value = end;
            step(this);
            IsActive = false;
            if (completed != null)
                completed(this);
        }
    }
}
