// Stands in for the DPSF particle framework (Dynamic Particle System Framework): the manager that updates and draws
// the game's particle systems, written from the game's callers.
using System.Collections.Generic;
using System.Linq;

namespace DPSF
{
    public class ParticleSystemManager
    {
        private List<IDPSFParticleSystem> mcParticleSystems = new List<IDPSFParticleSystem>();

        // Seconds not yet simulated while UpdatesPerSecondIsEnabled.
        private float mfTimeToUpdate;

        /// <summary>
        /// When true, every system is updated in fixed steps of 1 / UpdatesPerSecond seconds.
        /// </summary>
        public bool UpdatesPerSecondIsEnabled;
        public int UpdatesPerSecond;

        public IEnumerable<IDPSFParticleSystem> ParticleSystems
        {
            get { return mcParticleSystems; }
        }

        public void AddParticleSystem(IDPSFParticleSystem cParticleSystem)
        {
            mcParticleSystems.Add(cParticleSystem);
        }

        public void RemoveParticleSystem(IDPSFParticleSystem cParticleSystem)
        {
            mcParticleSystems.Remove(cParticleSystem);
        }

        public void DestroyAndRemoveAllParticleSystems()
        {
            foreach (IDPSFParticleSystem cParticleSystem in mcParticleSystems)
            {
                cParticleSystem.Destroy();
            }
            mcParticleSystems.Clear();
        }

        /// <summary>
        /// Updates every Enabled system.
        /// </summary>
        public void UpdateAllParticleSystems(float fElapsedTimeInSeconds)
        {
            if (!UpdatesPerSecondIsEnabled)
            {
                UpdateEnabledParticleSystems(fElapsedTimeInSeconds);
                return;
            }

            // The elapsed time is rounded to the nearest whole number of steps, and the rest carried over, so a frame
            // a hair shorter than one step still makes one step.
            float fStep = 1.0f / UpdatesPerSecond;
            mfTimeToUpdate += fElapsedTimeInSeconds;
            while (mfTimeToUpdate >= fStep / 2)
            {
                UpdateEnabledParticleSystems(fStep);
                mfTimeToUpdate -= fStep;
            }
        }

        private void UpdateEnabledParticleSystems(float fElapsedTimeInSeconds)
        {
            foreach (IDPSFParticleSystem cParticleSystem in mcParticleSystems)
            {
                if (cParticleSystem.Enabled)
                    cParticleSystem.Update(fElapsedTimeInSeconds);
            }
        }

        /// <summary>
        /// Draws every Visible system, lowest DrawOrder first.
        /// </summary>
        public void DrawAllParticleSystems()
        {
            foreach (IDPSFParticleSystem cParticleSystem in mcParticleSystems.OrderBy(cSystem => cSystem.DrawOrder))
            {
                if (cParticleSystem.Visible)
                    cParticleSystem.Draw();
            }
        }
    }
}
