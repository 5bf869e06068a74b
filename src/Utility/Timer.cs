using System;

namespace Utility
{
    /// <summary>
    /// Calls its tick callback, with itself, once after its interval or every interval until stopped.
    /// Made and advanced by a TimerCollection.
    /// </summary>
    public sealed class Timer
    {
        private readonly float interval;
        private readonly bool repeat;
        private readonly Action<Timer> tick;
        private float elapsed;
        private bool paused;

        // Set by the collection's pauseAllTimers, apart from the timer's own Pause.
        internal bool Held;
        internal bool Finished;

        internal Timer(float interval, bool repeat, Action<Timer> tick)
        {
            this.interval = interval;
            this.repeat = repeat;
            this.tick = tick;
        }

        public void Stop()
        {
            Finished = true;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        /// <summary>
        /// Runs the tick now; a one-shot timer is then finished.
        /// </summary>
        public void ForceTick()
        {
            if (Finished)
                return;
            if (!repeat)
                Finished = true;
            tick(this);
        }

        internal void Update(float seconds)
        {
            if (Finished || paused || Held)
                return;
            elapsed += seconds;
            if (elapsed >= interval)
            {
                // A repeating timer starts its next interval from this tick.
                elapsed -= interval;
                ForceTick();
            }
        }
    }
}
