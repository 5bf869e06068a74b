using System;

namespace Utility
{
    /// <summary>
    /// Delegate for a custom float interpolation method
    /// </summary>
    /// <param name="progress">In-progress float between 0 and 1</param>
    /// <returns>The modified float</returns>
    public delegate float InterpolatorScaleDelegate(float progress);
}
