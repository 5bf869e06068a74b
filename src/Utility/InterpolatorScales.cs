namespace Utility
{
    /// <summary>
    /// Scales for an Interpolator: each maps progress 0..1 to 0..1.
    /// </summary>
    public static class InterpolatorScales
    {
        public static float Linear(float progress)
        {
            return progress;
        }

        public static float Quadratic(float progress)
        {
            return progress * progress;
        }

        public static float Cubic(float progress)
        {
            return progress * progress * progress;
        }
    }
}
