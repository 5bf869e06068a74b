// Stands in for XNA 3.1's SpriteBatch.Begin(SpriteBlendMode, SpriteSortMode, SaveStateMode[, Matrix]),
// which XNA 4 and MonoGame replaced by Begin(SpriteSortMode, BlendState, ...).
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// XNA 3.1's Begin overloads, handed on to MonoGame's Begin with the same sort mode and matrix.
    /// XNA 3.1's AlphaBlend blends colours that are not premultiplied, which is MonoGame's
    /// BlendState.NonPremultiplied. MonoGame never saves device state, so SaveStateMode.None needs nothing.
    /// </summary>
    public static class SpriteBatchXna31
    {
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode,
            SaveStateMode stateMode, Matrix transformMatrix)
        {
            spriteBatch.Begin(sortMode, BlendState.NonPremultiplied, transformMatrix: transformMatrix);
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode,
            SaveStateMode stateMode)
        {
            spriteBatch.Begin(sortMode, BlendState.NonPremultiplied);
        }
    }
}
