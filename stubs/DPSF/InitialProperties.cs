// Stands in for the DPSF particle framework (Dynamic Particle System Framework): the ranges a sprite particle
// system draws each new particle's values from, written from the game's callers.
using Microsoft.Xna.Framework;

namespace DPSF
{
    /// <summary>
    /// Each new particle gets a value between each Min and Max; positions are offsets from the emitter.
    /// </summary>
    public class CInitialPropertiesForSprite
    {
        public float LifetimeMin = 1;
        public float LifetimeMax = 1;
        public Vector3 PositionMin;
        public Vector3 PositionMax;
        public Vector3 VelocityMin;
        public Vector3 VelocityMax;
        public Vector3 AccelerationMin;
        public Vector3 AccelerationMax;
        public float RotationalVelocityMin;
        public float RotationalVelocityMax;
        public Color StartColorMin = Color.White;
        public Color StartColorMax = Color.White;

        /// <summary>
        /// True: the start colour is a random mix of StartColorMin and StartColorMax; false: one of the two.
        /// </summary>
        public bool InterpolateBetweenMinAndMaxColors = true;

        public float StartWidthMin;
        public float StartWidthMax;
        public float StartHeightMin;
        public float StartHeightMax;
        public float EndWidthMin;
        public float EndWidthMax;
        public float EndHeightMin;
        public float EndHeightMax;

        /// <summary>
        /// Sets the start width and height ranges together, as a particle's Size sets its Width and Height.
        /// </summary>
        public float StartSizeMin
        {
            get { return StartWidthMin; }
            set { StartWidthMin = StartHeightMin = value; }
        }

        public float StartSizeMax
        {
            get { return StartWidthMax; }
            set { StartWidthMax = StartHeightMax = value; }
        }
    }
}
