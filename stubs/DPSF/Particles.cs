// Stands in for the DPSF particle framework (Dynamic Particle System Framework): the particle classes the game
// uses, written from the game's callers.
using Microsoft.Xna.Framework;

namespace DPSF
{
    /// <summary>
    /// A particle that lives for Lifetime seconds (0 = it never dies) and counts the seconds it has lived.
    /// </summary>
    public class DPSFParticle
    {
        public float Lifetime;
        public float ElapsedTime;

        /// <summary>
        /// How far through its Lifetime the particle is, 0 at birth and 1 at death (0 while Lifetime is 0).
        /// </summary>
        public float NormalizedElapsedTime
        {
            get { return (Lifetime > 0) ? ElapsedTime / Lifetime : 0; }
        }

        public virtual void Reset()
        {
            Lifetime = 0;
            ElapsedTime = 0;
        }

        public virtual void CopyFrom(DPSFParticle ParticleToCopy)
        {
            Lifetime = ParticleToCopy.Lifetime;
            ElapsedTime = ParticleToCopy.ElapsedTime;
        }
    }

    /// <summary>
    /// A sprite particle: Position in world pixels (X/Y; Z is not drawn), Width and Height in pixels, Rotation in
    /// radians, and a Color that tints its texture.
    /// </summary>
    public class DefaultSpriteParticle : DPSFParticle
    {
        public Vector3 Position;
        public Vector3 Velocity;
        public Vector3 Acceleration;
        public float Rotation;
        public float RotationalVelocity;
        public Color Color;
        public Color StartColor;
        public Color EndColor;
        public float Width;
        public float Height;
        public float StartWidth;
        public float StartHeight;
        public float EndWidth;
        public float EndHeight;

        /// <summary>
        /// Sets Width and Height together; reads Width.
        /// </summary>
        public float Size
        {
            get { return Width; }
            set { Width = Height = value; }
        }

        public override void Reset()
        {
            base.Reset();
            Position = Velocity = Acceleration = Vector3.Zero;
            Rotation = RotationalVelocity = 0;
            Color = StartColor = EndColor = Color.White;
            Width = Height = StartWidth = StartHeight = EndWidth = EndHeight = 0;
        }

        public override void CopyFrom(DPSFParticle ParticleToCopy)
        {
            base.CopyFrom(ParticleToCopy);
            DefaultSpriteParticle cParticle = (DefaultSpriteParticle)ParticleToCopy;
            Position = cParticle.Position;
            Velocity = cParticle.Velocity;
            Acceleration = cParticle.Acceleration;
            Rotation = cParticle.Rotation;
            RotationalVelocity = cParticle.RotationalVelocity;
            Color = cParticle.Color;
            StartColor = cParticle.StartColor;
            EndColor = cParticle.EndColor;
            Width = cParticle.Width;
            Height = cParticle.Height;
            StartWidth = cParticle.StartWidth;
            StartHeight = cParticle.StartHeight;
            EndWidth = cParticle.EndWidth;
            EndHeight = cParticle.EndHeight;
        }
    }

    /// <summary>
    /// A sprite particle drawn from one rectangle of its system's texture.
    /// </summary>
    public class DefaultSpriteTextureCoordinatesParticle : DefaultSpriteParticle
    {
        /// <summary>
        /// The part of the texture drawn, in texture pixels.
        /// </summary>
        public Rectangle TextureCoordinates;

        /// <summary>
        /// Selects the texture rectangle by its edges in texture pixels, bottom before top, as the game passes them.
        /// </summary>
        public void SetTextureCoordinates(int iLeft, int iBottom, int iRight, int iTop)
        {
            TextureCoordinates = new Rectangle(iLeft, iTop, iRight - iLeft, iBottom - iTop);
        }

        public override void Reset()
        {
            base.Reset();
            TextureCoordinates = Rectangle.Empty;
        }

        public override void CopyFrom(DPSFParticle ParticleToCopy)
        {
            base.CopyFrom(ParticleToCopy);
            TextureCoordinates = ((DefaultSpriteTextureCoordinatesParticle)ParticleToCopy).TextureCoordinates;
        }
    }

    /// <summary>
    /// Vertex formats; here only type arguments of the particle systems (particles are drawn with a SpriteBatch).
    /// </summary>
    public struct DefaultSpriteParticleVertex { }

    public struct DefaultPointSpriteParticleVertex { }
}
