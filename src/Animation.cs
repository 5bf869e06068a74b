using Microsoft.Xna.Framework.Graphics;

namespace PriraRia
{
	/// <summary>
	/// A horizontal strip of square frames in one texture; each frame is as wide as the texture is high.
	/// </summary>
	class Animation
	{
		/// <summary>
		/// All frames of the animation, side by side.
		/// </summary>
		public Texture2D Texture
		{
			get { return texture; }
		}
		Texture2D texture;

		/// <summary>
		/// Seconds each frame is shown for.
		/// </summary>
		public float FrameTime
		{
			get { return frameTime; }
		}
		float frameTime;

		/// <summary>
		/// Whether the animation starts over after its last frame, or stays there.
		/// </summary>
		public bool IsLooping
		{
			get { return isLooping; }
		}
		bool isLooping;

		public int FrameCount
		{
			get { return Texture.Width / FrameWidth; }
		}

		/// <summary>
		/// Frames are square, so a frame is as wide as the texture is high.
		/// </summary>
		public int FrameWidth
		{
			get { return Texture.Height; }
		}

		public int FrameHeight
		{
			get { return Texture.Height; }
		}

		public Animation(Texture2D texture, float frameTime, bool isLooping)
		{
			this.texture = texture;
			this.frameTime = frameTime;
			this.isLooping = isLooping;
		}
	}
}
