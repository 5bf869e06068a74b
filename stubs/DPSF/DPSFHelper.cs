// Stands in for the DPSF particle framework (Dynamic Particle System Framework): its random numbers and vector and
// colour helpers, written from the game's callers.
using System;
using Microsoft.Xna.Framework;

namespace DPSF
{
    /// <summary>
    /// System.Random with a float in [0, 1).
    /// </summary>
    public class RandomNumbers : Random
    {
        public float NextFloat()
        {
            return (float)NextDouble();
        }
    }

    public static class DPSFHelper
    {
        private static RandomNumbers mcRandom = new RandomNumbers();

        public static float RandomNumberBetween(float fValue1, float fValue2)
        {
            return MathHelper.Lerp(fValue1, fValue2, mcRandom.NextFloat());
        }

        /// <summary>
        /// Each component random between the two vectors' components.
        /// </summary>
        public static Vector3 RandomVectorBetweenTwoVectors(Vector3 sVector1, Vector3 sVector2)
        {
            return new Vector3(RandomNumberBetween(sVector1.X, sVector2.X),
                               RandomNumberBetween(sVector1.Y, sVector2.Y),
                               RandomNumberBetween(sVector1.Z, sVector2.Z));
        }

        /// <summary>
        /// A random direction of length 1.
        /// </summary>
        public static Vector3 RandomNormalizedVector()
        {
            float fZ = RandomNumberBetween(-1, 1);
            float fAngle = RandomNumberBetween(0, MathHelper.TwoPi);
            float fRadius = (float)Math.Sqrt(1 - fZ * fZ);
            return new Vector3(fRadius * (float)Math.Cos(fAngle), fRadius * (float)Math.Sin(fAngle), fZ);
        }

        /// <summary>
        /// A random point on the circle of radius 1 around the origin in the X/Y plane.
        /// </summary>
        public static Vector3 RandomPointOnCircleVector3()
        {
            float fAngle = RandomNumberBetween(0, MathHelper.TwoPi);
            return new Vector3((float)Math.Cos(fAngle), (float)Math.Sin(fAngle), 0);
        }

        /// <summary>
        /// The point at the given yaw (about Y) and pitch (above the X/Z plane) on the sphere of that radius around
        /// the origin.
        /// </summary>
        public static Vector3 PointOnSphere(float fYaw, float fPitch, float fRadius)
        {
            return new Vector3(fRadius * (float)(Math.Cos(fPitch) * Math.Cos(fYaw)),
                               fRadius * (float)Math.Sin(fPitch),
                               fRadius * (float)(Math.Cos(fPitch) * Math.Sin(fYaw)));
        }

        /// <summary>
        /// A random opaque colour.
        /// </summary>
        public static Color RandomColor()
        {
            return new Color(mcRandom.Next(256), mcRandom.Next(256), mcRandom.Next(256));
        }

        public static Color LerpColor(Color cColor1, Color cColor2, float fAmount)
        {
            return Color.Lerp(cColor1, cColor2, fAmount);
        }

        /// <summary>
        /// Lerps each channel between the two colours by its own amount.
        /// </summary>
        public static Color LerpColor(Color cColor1, Color cColor2, float fRAmount, float fGAmount, float fBAmount, float fAAmount)
        {
            return new Color((int)MathHelper.Lerp(cColor1.R, cColor2.R, fRAmount),
                             (int)MathHelper.Lerp(cColor1.G, cColor2.G, fGAmount),
                             (int)MathHelper.Lerp(cColor1.B, cColor2.B, fBAmount),
                             (int)MathHelper.Lerp(cColor1.A, cColor2.A, fAAmount));
        }
    }

    public static class PivotPoint3D
    {
        /// <summary>
        /// Rotates sPosition about sPivotPoint by the rotation matrix.
        /// </summary>
        public static Vector3 RotatePosition(Matrix cRotationMatrix, Vector3 sPivotPoint, Vector3 sPosition)
        {
            return Vector3.Transform(sPosition - sPivotPoint, cRotationMatrix) + sPivotPoint;
        }
    }
}
