// Stands in for XNA 3.1's Microsoft.Xna.Framework.Graphics.SaveStateMode, which XNA 4 and MonoGame dropped.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Whether a sprite batch saves the device state at Begin and restores it at End.
    /// </summary>
    public enum SaveStateMode
    {
        /// <summary>The device state is not saved.</summary>
        None
    }
}
