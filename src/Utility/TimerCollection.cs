using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Utility
{
    /// <summary>
    /// The game's timers, advanced each frame by Update. Tick callbacks may create, stop and pause
    /// timers while the collection updates.
    /// </summary>
    public sealed class TimerCollection
    {
        private readonly List<Timer> timers = new List<Timer>();

        public Timer Create(float seconds, bool repeat, Action<Timer> onTick)
        {
            Timer timer = new Timer(seconds, repeat, onTick);
            timers.Add(timer);
            return timer;
        }

        public void Update(GameTime gameTime)
        {
            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Timers created by the callbacks start counting on the next update.
            int count = timers.Count;
            for (int i = 0; i < count; i++)
            {
                timers[i].Update(seconds);
            }
            timers.RemoveAll(t => t.Finished);
        }

        public void killAllTimers()
        {
            foreach (Timer timer in timers)
            {
                timer.Stop();
            }
        }

        /// <summary>
        /// Holds every timer for the pause menu; a timer's own Pause is kept apart.
        /// </summary>
        public void pauseAllTimers()
        {
            foreach (Timer timer in timers)
            {
                timer.Held = true;
            }
        }

        public void resumeAllTimers()
        {
            foreach (Timer timer in timers)
            {
                timer.Held = false;
            }
        }
    }
}
