/*
 * Tests the timer and interpolator collections by stepping both once per simulated 1/60 s frame
 * and checking when their callbacks fire. Run advances the shared clock now, and callbacks read it
 * to stamp when they fired. xUnit builds a fresh instance for each test, so every test starts with
 * empty collections at time zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Utility;
using Xunit;

namespace PriraRia.Tests
{
    // Drives the collections as PlatformerGame.Update does: once a frame, with its fixed 1/60 s step.
    public class UtilityTests
    {
        const float Frame = 1f / 60;
        /// <summary>
        /// TimeSpan ticks are 100 ns, so 10,000,000 / 60 gives 166,666 ticks per update, about 1/60
        /// s.
        /// </summary>
        readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(10 * 1000 * 1000 / 60));
        readonly TimerCollection timers = new TimerCollection();
        readonly InterpolatorCollection interpolators = new InterpolatorCollection();
        /// <summary>
        /// Simulated seconds since the test began; only Run moves it forward.
        /// </summary>
        float now;

        void Run(float seconds)
        {
            // Stopping half a frame early keeps float drift from adding a frame. Run(0.25f)
            // updates at 0, 1/60, … 14/60, which is exactly 15 frames.
            for (float end = now + seconds; now < end - Frame / 2; now += Frame)
            {
                timers.Update(frame);
                interpolators.Update(frame);
            }
        }

        /// <summary>
        /// A tolerance of 0.1 s, six frames, absorbs the frame-grid rounding of the now stamps.
        /// </summary>
        static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.1f, expected + 0.1f);

        [Fact]
        public void OneShotFiresOnceWithItselfAndRepeatingFiresEveryInterval()
        {
            Timer got = null;
            int repeats = 0;
            Timer once = timers.Create(1, false, t => got = t);
            timers.Create(0.5f, true, t => repeats++);
            Run(0.9f);
            Assert.Null(got);
            // By 3.05 s the 0.5 s repeating timer has fired at 0.5, 1.0 … 3.0, six times, and the
            // one-shot has fired once, passing itself.
            Run(2.15f);
            Assert.Same(once, got);
            Assert.Equal(6, repeats);
        }

        [Fact]
        public void StopInsideCallbackTwiceAndAfterFiringAndCallbacksCreatingTimers()
        {
            // The start screen's blinking cursor stops itself after a number of ticks.
            int ticks = 0, inner = 0;
            // Stopping twice inside its own third callback must leave the count at 3.
            timers.Create(.25f, true, t => { if (++ticks == 3) { t.Stop(); t.Stop(); } });
            // The one-shot creates a repeating timer from inside its callback, and that timer
            // stops itself on its second tick.
            Timer fired = timers.Create(.01f, false, t => timers.Create(.1f, true, t2 => { if (++inner == 2) t2.Stop(); }));
            Run(2);
            Assert.Equal(3, ticks);
            Assert.Equal(2, inner);
            // Stopping a one-shot that already fired, and stopping a new timer twice before it
            // runs, must both do nothing; ticks staying 3 shows barrage never fired.
            fired.Stop();
            Timer barrage = timers.Create(1, true, t => ticks++);
            barrage.Stop();
            barrage.Stop();
            Run(2);
            Assert.Equal(3, ticks);
        }

        // LevelTwo: gun 1 fires now; the outer timer fires gun 0 and pauses itself, a second timer
        // fires gun 1 and resumes it. Each gun fires every 3 s.
        List<float> gun0 = new List<float>(), gun1 = new List<float>();
        /// <summary>
        /// Resulting schedule: gun1 at 0, 3, 6, 9 and gun0 at 1.5, 4.5, 7.5, because resuming at 3
        /// leaves the outer timer a full 1.5 s to wait.
        /// </summary>
        void StartPingPong()
        {
            gun1.Add(now);
            timers.Create(1.5f, true, delegate (Timer timer)
            {
                gun0.Add(now);
                timer.Pause();
                timers.Create(1.5f, false, delegate (Timer timer3)
                {
                    gun1.Add(now);
                    timer.Resume();
                });
            });
        }

        [Fact]
        public void SelfPausedTimerResumedByAnotherKeepsItsInterval()
        {
            StartPingPong();
            Run(9.5f);
            Assert.Equal(3, gun0.Count);
            Assert.Equal(4, gun1.Count);
            for (int i = 0; i < 3; i++)
            {
                Near(1.5f + 3 * i, gun0[i]);
                Near(3 * i, gun1[i]);
            }
        }

        [Fact]
        public void PauseMenuHoldsAllAndResumeLeavesSelfPausedTimerPaused()
        {
            StartPingPong();
            Run(2);  // outer fired at 1.5 and paused itself; its resumer is due at 3
            timers.pauseAllTimers();
            Run(5);
            Assert.Single(gun0);
            Assert.Single(gun1);
            // The resumer had 1 s left when paused at 2, so after 5 paused seconds it is due at 8.
            // The outer timer, which paused itself, stays paused.
            timers.resumeAllTimers();
            Run(3);  // the outer timer waits for its resumer (due at 8) and fires 1.5 s later
            Assert.Equal(2, gun0.Count);
            Assert.Equal(2, gun1.Count);
            Near(8, gun1[1]);
            Near(9.5f, gun0[1]);
        }

        [Fact]
        public void KillAllStopsWithoutFiringAndNewTimersRunAfterRestartFromPauseMenu()
        {
            int fired = 0;
            timers.Create(1, false, t => fired++);
            timers.Create(.5f, true, t => fired++);
            timers.pauseAllTimers();
            timers.killAllTimers();  // RestartGame from the pause menu, which never resumes
            timers.Create(1, false, t => fired += 10);
            Run(3);
            // Only the timer created after the kill fires, adding 10.
            Assert.Equal(10, fired);
        }

        [Fact]
        public void ForceTickRunsNowAndOneShotDoesNotFireAgain()
        {
            int plotEnds = 0;
            Timer plotTimer = timers.Create(13.5f, false, t => plotEnds++);
            Run(1);
            // Forcing the tick at 1 s fires the 13.5 s one-shot early; passing 13.5 s and forcing
            // it again must not fire it a second time.
            plotTimer.ForceTick();
            Assert.Equal(1, plotEnds);
            Run(15);
            plotTimer.ForceTick();
            Assert.Equal(1, plotEnds);
        }

        [Fact]
        public void InterpolatorStepsToExactlyEndThenCompletes()
        {
            var doorStates = new List<float>();
            int completed = 0;
            // 0.31 s is 18.6 frames, so it takes 19 rising steps and clamps the last one exactly
            // to 8.
            interpolators.Create(0, 8, .31f, i => doorStates.Add(i.Value));
            float fade = 1;
            // A null completed callback is accepted.
            interpolators.Create(1, 0, 0.5f, a => fade = a.Value, null);
            float halfway = -1;
            // With the quadratic scale the value at half time is about 0.5² = 0.25. The callback
            // keeps only values stamped before 0.5 s.
            interpolators.Create(0, 1, 1, InterpolatorScales.Quadratic, i => { if (now < 0.5f) halfway = i.Value; }, end => completed++);
            Run(0.4f);
            Assert.True(fade > 0);
            Run(1);
            Assert.Equal(19, doorStates.Count);
            Assert.Equal(8f, doorStates[doorStates.Count - 1]);
            for (int i = 1; i < doorStates.Count; i++)
                Assert.True(doorStates[i] > doorStates[i - 1]);
            Assert.Equal(0f, fade);
            Assert.InRange(halfway, 0.24f, 0.26f);
            Assert.Equal(1, completed);
        }

        [Fact]
        public void KillAllInterpolatorsStopsWithoutCompletedAndPoolGrowsAndReuses()
        {
            int steps = 0, completed = 0;
            var first = new List<Interpolator>();
            for (int n = 0; n < 12; n++)
                first.Add(interpolators.Create(0, 1, 0.5f, i => { steps++; }, i => { completed++; }));
            Run(0.25f);
            interpolators.killAllInterpolators();
            int stepsAtKill = steps;
            Run(1);
            // 12 interpolators × 15 frames = 180 steps before the kill; none after, and none
            // completed.
            Assert.Equal(12 * 15, stepsAtKill);
            Assert.Equal(stepsAtKill, steps);
            Assert.Equal(0, completed);

            // A finished interpolator is handed out again, and one made in a completed callback runs.
            float chained = 0;
            Interpolator again = interpolators.Create(1, 0, 0.5f, i => { }, i => interpolators.Create(0, 3, 0.5f, c => chained = c.Value));
            // The new interpolator comes from the killed batch, so the pool reuses instances; the
            // one chained from its completed callback reaches 3 within 1.1 s.
            Assert.Contains(again, first);
            Run(1.1f);
            Assert.Equal(3f, chained);
        }
    }
}
