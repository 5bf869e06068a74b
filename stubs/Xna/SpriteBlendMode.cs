// Stands in for XNA 3.1's Microsoft.Xna.Framework.Graphics.SpriteBlendMode, which XNA 4 and MonoGame dropped.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// How a sprite batch blends its sprites; SpriteBatchXna31.Begin turns it into a MonoGame BlendState.
    /// </summary>
    public enum SpriteBlendMode
    {
        /// <summary>Alpha blending of colours that are not premultiplied by their alpha.</summary>
        AlphaBlend
    }
}
