// Stands in for XNA 3.1's Microsoft.Xna.Framework.Graphics.RenderState, which XNA 4 and MonoGame dropped:
// the render settings a particle system's SetRenderState override may change before the system draws.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The render settings a particle system draws with; by default XNA's alpha blending.
    /// </summary>
    public class RenderState
    {
        /// <summary>How the colour already drawn is weighted when a particle is blended over it.</summary>
        public Blend DestinationBlend { get; set; } = Blend.InverseSourceAlpha;
    }
}
