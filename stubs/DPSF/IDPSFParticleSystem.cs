// Stands in for the DPSF particle framework (Dynamic Particle System Framework): what its manager and the game see
// of every particle system, and the drawing settings, written from the game's callers.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace DPSF
{
    public enum ParticleTypes
    {
        None,
        Sprite
    }

    public interface IDPSFParticleSystem
    {
        ParticleTypes ParticleType { get; }
        SpriteBatchSettings SpriteBatchSettings { get; }
        DPSFEffect Effect { get; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
        int DrawOrder { get; set; }
        void Update(float fElapsedTimeInSeconds);
        void Draw();
        void Destroy();
    }

    public class SpriteBatchSettings
    {
        /// <summary>
        /// The matrix the system's SpriteBatch draws its particles with (the camera).
        /// </summary>
        public Matrix TransformationMatrix = Matrix.Identity;
    }

    /// <summary>
    /// The drawing parameters of a sprite system (no shader: the system's SpriteBatch reads them).
    /// xColorBlendAmount: how much each particle's colour tints its texture, 0 (texture as it is) to 1 (default).
    /// </summary>
    public class DPSFEffect
    {
        public Dictionary<string, DPSFEffectParameter> Parameters = new Dictionary<string, DPSFEffectParameter>();

        public DPSFEffect()
        {
            Parameters["xColorBlendAmount"] = new DPSFEffectParameter(1.0f);
        }
    }

    public class DPSFEffectParameter
    {
        private float mfValue;

        public DPSFEffectParameter(float fValue)
        {
            mfValue = fValue;
        }

        public void SetValue(float fValue)
        {
            mfValue = fValue;
        }

        public float GetValueSingle()
        {
            return mfValue;
        }
    }
}
